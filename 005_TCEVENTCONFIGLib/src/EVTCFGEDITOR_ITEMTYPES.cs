/*
 * Names eleven item kinds, numbered 0 to 10, that EvtCfgEditorClass takes and returns as the
 * sub-item of a selection.
 */
namespace TCEVENTCONFIGLib
{
	public enum EVTCFGEDITOR_ITEMTYPES : int
	{
		TYPE_NULL = 0,
		TYPE_SRC = 1,
		TYPE_SRCNAMETAG = 2,
		TYPE_SRCNAME = 3,
		TYPE_EVTTAG = 4,
		TYPE_EVT = 5,
		TYPE_EVTMSG = 6,
		TYPE_EVTMSGTAG = 7,
		TYPE_LNKTAG = 8,
		TYPE_LNK = 9,
		TYPE_URL = 10,
	}
}
