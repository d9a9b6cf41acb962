/*
 * Two value types bundle the arguments of a move toward endPos: the Transform to move, a speed and
 * a GameTools.Finish callback. MoveOneDirection adds an int direction. Both constructors copy
 * their parameters straight into the fields.
 */
using UnityEngine;

public struct BaseMoveData
{
		public Transform target;
		public Vector3 endPos;
		public float speed;
		public GameTools.Finish finish;
	
		public BaseMoveData (Transform myTransform, Vector3 myPos, float nySpeed, GameTools.Finish myFinish)
		{
				this.target = myTransform;
				this.endPos = myPos;
				this.speed = nySpeed;
				this.finish = myFinish;
		}
}

public struct MoveOneDirection
{
		public Transform target;
		public Vector3 endPos;
		public float speed;
		public int direction;
		public GameTools.Finish finish;
	
		public MoveOneDirection (Transform myTransform, Vector3 myPos, float nySpeed, int myDirection, GameTools.Finish myFinish)
		{
				this.target = myTransform;
				this.endPos = myPos;
				this.speed = nySpeed;
				this.direction = myDirection;
				this.finish = myFinish;
		}
}
