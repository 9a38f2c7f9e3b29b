using UnityEngine;

public class CardChipEffect : MonoBehaviour
{
}
