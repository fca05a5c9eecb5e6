/*
 * Sits on the coin-burst prefab and flies the coins from where the burst was placed to
 * targetTransform (the coin counter) in flyTime seconds; the burst is destroyed on arrival.
 */
using UnityEngine;

public class ParticleTarget : MonoBehaviour
{
    public Transform targetTransform;
    public float flyTime = 0.5f;

    private Vector3 m_StartPosition;
    private float m_Elapsed;

    void Start()
    {
        m_StartPosition = transform.position;
    }

    void Update()
    {
        if (targetTransform == null)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(m_StartPosition, targetTransform.position, m_Elapsed / flyTime);
        if (m_Elapsed >= flyTime)
        {
            Destroy(gameObject);
        }
    }
}
