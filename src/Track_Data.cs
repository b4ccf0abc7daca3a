/*
 * Carries a Level_Details and a Spline reference and holds no logic itself.
 */
using UnityEngine;

public class Track_Data : MonoBehaviour
{
    public Level_Details LD;
    public Spline S;
}
