/*
 * Smooths a point toward a moving target, aiming ahead by the target's velocity times prediction.
 * State carries over between calls, and the reset overload snaps everything to a new target.
 */
using UnityEngine;

public class SmoothFollowerObj {
	private Vector3 targetPosition;
	private Vector3 position;
	private Vector3 velocity;
	private float smoothingTime;
	private float prediction;//预测
	public SmoothFollowerObj(float smoothingTime){
        targetPosition = Vector3.zero;
		position = Vector3.zero;
		velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		// Defaults to aiming one second of target motion ahead.
		prediction = 1;
	}

    public SmoothFollowerObj(float smoothingTime, float prediction)
    {
        targetPosition = Vector3.zero;
        position = Vector3.zero;
        velocity = Vector3.zero;
        this.smoothingTime = smoothingTime;
        this.prediction = prediction;
    }

	public Vector3 Update(Vector3 targetPositionNew,float deltaTime){
		// Target speed is estimated from the last two targets; a deltaTime of zero, as while
		// paused, gives no speed rather than dividing by zero.
		Vector3 TargetVelocity = deltaTime != 0 ? (targetPositionNew - targetPosition) / deltaTime : Vector3.zero;
		targetPosition = targetPositionNew;

		// w is the share of the new correction blended in: deltaTime 0.02 with smoothingTime 0.1
		// gives 0.2, so velocity becomes 80% of the old value plus 20% of the gap to the predicted
		// target.
		float w = Mathf.Min(1.0f, deltaTime / smoothingTime);
        velocity = velocity * (1.0f - w) + (targetPosition + TargetVelocity * prediction - position) * w;
		// Position advances by the engine's frame time, not by the deltaTime argument.
		position += velocity * Time.deltaTime;

		return position;
	}

	public Vector3 Update(Vector3 targetPositionNew,float deltaTime,bool reset){
        if (reset)
        {
            targetPosition = targetPositionNew;
            position = targetPositionNew;
            velocity = Vector3.zero;
            return position;
        }
        else
        {
            return Update(targetPositionNew, deltaTime);
        }
	}

    public Vector3 GetPosition()
    {
        return position;
    }

    public Vector3 GetVelocity()
    {
        return velocity;
    }
}
