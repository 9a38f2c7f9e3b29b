using System.Collections.Generic;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Game
{
	/// <summary>
	/// One cut scene of Resources/CutSceneData: id is the integer value of its IngameCutScenes entry.
	/// </summary>
	public class CutSceneData
	{
		public int id;
		public CutSceneCameraData camData;
		public List<CutSceneCharacterData> charDataList;
		public CutSceneBallData ballData;
	}

	public class CutSceneCameraData
	{
		public TransformData tranformData;
		public string aniParam;
	}

	public class CutSceneCharacterData
	{
		public CutSceneCharacterType type;
		public JudgmentType judgmentType;
		public TransformData tranformData;
		/// <summary>
		/// Animator state to play from its start; empty leaves the current one running.
		/// </summary>
		public string aniParam;
	}

	public class CutSceneBallData
	{
		public TransformData tranformData;
	}

	/// <summary>
	/// Local position, euler rotation and scale.
	/// </summary>
	public class TransformData
	{
		public Vector3Data pos;
		public Vector3Data rot;
		public Vector3Data scale;
	}

	public class Vector3Data
	{
		public float x;
		public float y;
		public float z;

		public Vector3 ConverVector3()
		{
			return new Vector3(x, y, z);
		}
	}
}
