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
        // pull.
        float pow_neg_three = Mathf.Pow(distance, -3f);
        GetComponent<Rigidbody>().AddForce(direction * (pow_neg_three * gravityConstant* GetComponent<Rigidbody>().mass));
        
    }
}
