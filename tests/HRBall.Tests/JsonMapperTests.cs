/*
 * Checks that JsonMapper reads and writes TrainingCenter's members under their short JSON keys,
 * both ways.
 */
using HRBall.DataModel;
using Valvador.LitJson;
using Xunit;

namespace HRBall.Tests
{
	public class JsonMapperTests
	{
		[Fact]
		public void MapsRenamedMembersBothWaysAndSkipsIgnoredOnes()
		{
			// The trailing "trainingCenterLevel":9 key must not override tcl's 3; the next assert
			// proves the short key wins.
			var center = JsonMapper.ToObject<TrainingCenter>("{\"tcl\":3,\"brs\":120,\"tpc\":2,\"bst\":\"BUILDING\",\"trainingCenterLevel\":9}");
			Assert.Equal(3, center.trainingCenterLevel);
			Assert.Equal(120L, center.buildRemainSecond);
			Assert.Equal(BuildingStatus.BUILDING, center.buildingStatus);

			var json = JsonMapper.ToJson(center);
			Assert.Equal("{\"tcl\":3,\"brs\":120,\"tpc\":2,\"bst\":\"BUILDING\",\"maxTrainingPlayer\":30}", json);
		}
	}
}
