using UnityEngine;

/// <summary>The fish. Each frame it swims along the direction set by SetPlayerMoveDir.</summary>
public class Player : MonoBehaviour
{
    public float m_MoveSpeed = 1f;
    /// <summary>Where the mouth sits, from the fish's position.</summary>
    public Vector3 m_EatOffset = Vector3.zero;

    private Vector3 m_MoveDir = Vector3.zero;

    public Vector3 EatPosition { get { return transform.position + m_EatOffset; } }

    public void SetPlayerMoveDir(Vector3 dir)
    {
        m_MoveDir = dir;
    }

    void Update()
    {
        transform.position += m_MoveDir * (m_MoveSpeed * Time.deltaTime);
    }
}
