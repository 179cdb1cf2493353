/*
 * Deactivates its GameObject once _LifeTime seconds have passed since it was last enabled; each
 * re-enable restarts the timer.
 */
using UnityEngine;

public class SelfDeactive : MonoBehaviour {

    private float _BornTime;
    public float _LifeTime = 1f;

    void OnEnable()
    {
        _BornTime = Time.time;
    }

    // Update is called once per frame
    void Update () {
        if (Time.time - _BornTime >= _LifeTime) {
            gameObject.SetActive (false);
        }
    }
}
