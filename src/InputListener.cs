using UnityEngine;

public class InputListener : MonoBehaviour
{
    
		void Start ()
		{
		}

		// Update is called once per frame
		void Update ()
		{
				PhoneInputListener ();
		}

		private void PhoneInputListener ()
		{
				// The back key (Escape) or Home opens the exit dialog.
				if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown (KeyCode.Escape)) {
						CInstance<GameManager>.GetInstance ().ShowDialog ("Prefabs/UI/UI-exit");
				}
		}
}
