/*
 * Product groups: MONEY is 0 and ITEM is 1.
 */
namespace HRBall.DataModel
{
    public enum ProductGroup
    {
        MONEY,
        ITEM
    }
}
