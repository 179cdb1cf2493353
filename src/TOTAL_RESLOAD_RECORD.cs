/// <summary>
/// Index into ResLoadMonitorUtil.statisticsRecordNames.
/// </summary>
public enum TOTAL_RESLOAD_RECORD
{
    TOTAL_ACTIVE_RESLOAD_CNT = 0,
    LOAD_FILE_CNT = 1,
    LOAD_ASSETBUNDLE_CNT = 2,
    WAIT_CHILDRESOURCE_CNT = 3,
    LOAD_ASSET_CNT = 4,
}
