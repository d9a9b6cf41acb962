/*
 * Swaps the first child's sprite every 0.6 seconds between "finger2" and "finger1", starting with
 * "finger2", for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class UIFingerEffect : MonoBehaviour
{

    UISprite Target;
	void OnEnable ()
    {
        Target = transform.GetChild(0).GetComponent<UISprite>();
        StartCoroutine("ChangeSprite");

	}

    IEnumerator ChangeSprite()
    {
        int index = 2;
        while (true)
        {
            yield return new WaitForSeconds(0.6f);
            Target.spriteName = "finger"+index;
            index++;
            // Index 3 wraps to 1, so the names go 2, 1, 2, 1.
            if (index > 2)
            {
                index = 1;
            }
        }
    }
}
