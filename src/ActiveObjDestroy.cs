/*
 * Returns an object to ActiveObjManager's pool: at once when Begin gets a delay of 0, otherwise
 * after delay seconds through Invoke.
 */
using UnityEngine;

public class ActiveObjDestroy : UnityEngine.MonoBehaviour
{
    public void Begin(float delay = 0)
    {
        if (delay == 0f)
        {
            this._Destroy();
        }
        else
        {
            // Invoke looks up the method by name, so this string must match _Destroy.
            base.Invoke("_Destroy", delay);
        }
    }
    private void _Destroy()
    {
        CInstance<ActiveObjManager>.GetInstance().Recycle(base.gameObject);
    }
}
