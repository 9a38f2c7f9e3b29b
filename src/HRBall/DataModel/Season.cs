/*
 * Season values encode year times 100 plus season number, matching the Year attribute. For
 * example, 2016 season 2 is 201602.
 */
namespace HRBall.DataModel
{
    public enum Season
    {
        [Year(2016, 1)][Text("'16S1")]            Y2016_S1  = 201601,
        [Year(2016, 2)][Text("'16S2")]            Y2016_S2  = 201602,
        [Year(2016, 3)][Text("'16S3")]            Y2016_S3  = 201603,
    }
}
