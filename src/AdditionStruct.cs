/*
 * Holds a motor maximum value that Init sets back to zero.
 */
using UnityEngine;

public class AdditionStruct {

    public float MotorMax;
    
	public AdditionStruct () {
        
	}

    public void Init()
    {
        MotorMax = 0;
    }



	
}
