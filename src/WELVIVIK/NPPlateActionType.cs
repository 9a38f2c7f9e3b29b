namespace WELVIVIK
{
    public enum NPPlateActionType
    {
        // 데이터 백업/복원.
        NPPlateActionTypeDataBackup = 7500,
        /// <summary>
        /// Backup and restore take the adjacent codes 7500 and 7501.
        /// </summary>
        NPPlateActionTypeDataRestore = 7501,
        // 운영툴 미리보기 팝업 호출.
        NPPlateActionTypeMeta = 7600
    }
}
