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
				// The Home key opens the exit dialog. Escape is detected but does nothing.
				if (Input.GetKeyDown (KeyCode.Home)) {
						CInstance<GameManager>.GetInstance ().ShowDialog ("Prefabs/UI/UI-exit");
			
				} else if (Input.GetKeyDown (KeyCode.Escape)) {
						return;
				}
		}
}
