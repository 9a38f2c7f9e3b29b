/*
 * Holds a team facility type and its parts, defaulting to CONTACT with a newly constructed parts
 * object.
 */
using HRBall.DataModel;

namespace HRBall.Popup {
    public class FacilityPartsInfo {
        public TeamFacilityType type;
        public TeamFacilityParts parts;


        public FacilityPartsInfo() {
            this.type = TeamFacilityType.CONTACT;
            this.parts = new TeamFacilityParts();
        }
    }
}
