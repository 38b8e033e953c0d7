/*
 * Holds spawn-point transforms for characters and pets, each array sized to three by default.
 */
using UnityEngine;

public class MainSceneBg : MonoBehaviour {

    public Transform[] birthPoints = new Transform[3];

    public Transform[] petBirthPoints = new Transform[3];
}
