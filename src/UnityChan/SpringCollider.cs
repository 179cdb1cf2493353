/*
 * Stores a spring collider's radius and draws it as a green wire sphere when selected.
 */
using UnityEngine;

namespace UnityChan
{
    // Spring Colliderを定義するクラス
    // 必要な属性：Colliderの半径
    public class SpringCollider : MonoBehaviour
    {
        public float radius = 0.5f;

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
