/*
 * Destroys its GameObject destructTime seconds (default 1) after Start runs.
 */
using UnityEngine;

public class AutoDestructEffect : MonoBehaviour {
  [SerializeField]
  private float destructTime = 1.0f;

  // Use this for initialization
  void Start () {
    Destroy (gameObject, destructTime);
  }
}
