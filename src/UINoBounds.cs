using UnityEngine;

/// <summary>
/// Holds no logic; its presence on an object serves as a marker.
/// </summary>
public class UINoBounds : MonoBehaviour {

   // Use this for initialization
   void Start()
   {
   }
}
