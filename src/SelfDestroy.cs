/*
 * Destroys its game object once lifeTime, counted down by frame time each Update, drops below
 * zero.
 */
#region

using UnityEngine;

#endregion

public class SelfDestroy : MonoBehaviour {
    #region Public members and operators

    public float lifeTime;

    #endregion
    #region Private methods

    private void Update() {
        // Checked before the decrement, so a lifeTime of exactly zero waits one more frame.
        if (lifeTime < 0) {
            Destroy(gameObject);
        }
        lifeTime -= Time.deltaTime;
    }

    #endregion
}
