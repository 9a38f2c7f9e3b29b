namespace WELVIVIK
{
    /// <summary>
    /// 서버로 보내는 agreement 값의 상태를 정의한 상수.
    /// </summary>
    public enum NPPushAgreementType
    {
        /// <summary>
        /// 거절 상태.
        /// </summary>
        PushDisagree = 0,
        /// <summary>
        /// 승낙 상태.
        /// </summary>
        PushAgree = 1,
    }
};
