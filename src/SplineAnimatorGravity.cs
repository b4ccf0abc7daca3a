using UnityEngine;

public class SplineAnimatorGravity : MonoBehaviour {

    public Spline spline;
    public float gravityConstant = 9.81f;
    public int iterations = 5;

    void FixedUpdate() {

        if (GetComponent<Rigidbody>() == null || spline == null) return;

        Vector3 direction = spline.GetShortestConnection(GetComponent<Rigidbody>().position, iterations);
        float distance = direction.magnitude;
        // Scaling by d⁻³ gives a force of size g·mass/d², so doubling the distance quarters the
        // pull. On the spline itself (d = 0) there is no pull.
        float pow_neg_three = distance > 0f ? Mathf.Pow(distance, -3f) : 0f;
        GetComponent<Rigidbody>().AddForce(direction * (pow_neg_three * gravityConstant* GetComponent<Rigidbody>().mass));
        
    }
}
