using UnityEngine;

public class PetAI : MonoBehaviour
{
}
