namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Flags of how a remote object's values are read (cov .. rpm_c) and written (onchange,
    /// periodic), the bits ClientPDInCfg.GetReadMode tells apart.
    /// </summary>
    public enum COVFlags : ushort
    {
        cov = 0x01,
        polling = 0x02,
        cov_polling = cov | polling,
        confirmedcov = cov | 0x04,
        rpm_o = 0x08,
        rpm_c = 0x10,
        onchange = 0x01,
        periodic = 0x02
    }
}
