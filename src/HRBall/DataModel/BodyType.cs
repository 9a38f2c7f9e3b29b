using UnityEngine;

namespace HRBall.DataModel {
    /// <summary>
    /// The fat variants repeat the three plain sizes in the same order.
    /// </summary>
    public enum BodyType {
		SMALL,
		NORMAL,
		TALL,
		SMALLFAT,
		NORMALFAT,
 		TALLFAT,
		/// <summary>The one body of every alias (anonymous) player's cut-scene character.</summary>
		STRANGE
    }
}
