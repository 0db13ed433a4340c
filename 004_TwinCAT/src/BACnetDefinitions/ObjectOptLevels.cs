/*
 * Stores per-property settings for one BACnet object type: an option-level string for each
 * property identifier, an optional writeable flag for some of them, and a separate
 * string-to-string text table.
 */
using System;
using System.Collections.Generic;

namespace TwinCAT.BACnet.BACnetDefinitions {
	public class ObjectOptLevels {
		public Dictionary<BACnetPropertyIdentifier, string> propCfg = new Dictionary<BACnetPropertyIdentifier, string>();
		public Dictionary<BACnetPropertyIdentifier, bool> propWriteCfg = new Dictionary<BACnetPropertyIdentifier, bool>();
		public Dictionary<string, string> optTexts = new Dictionary<string, string>();

		public void AddPropCfg(BACnetPropertyIdentifier propId, string optLvl) {
			propCfg.Add(propId, optLvl);
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so an identifier already in propCfg fails
		/// before propWriteCfg changes, while an identifier present only in propWriteCfg leaves
		/// propCfg already updated.
		/// </summary>
		public void AddPropCfg(BACnetPropertyIdentifier propId, string optLvl, Boolean bIsWriteable) {
			propCfg.Add(propId, optLvl);
			propWriteCfg.Add(propId, bIsWriteable);
		}
	}
}
