namespace HRBall.DataModel
{
    /// <summary>
    /// Age ratings for purchases.
    /// </summary>
    public enum PurchaseRated
    {
        G,  // 전체이용가
        R19,  // 만 19세 이상
        /// <summary>
        /// Shown comment says this rating blocks payment at the purchase step.
        /// </summary>
        R20 //현행법상 없는 등급, 개발 상점용 깜장버튼 구매단계에서 결제 못하게 막기용
    }
}
