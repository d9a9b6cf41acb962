/*
 * Moves a homing bullet. After a short warm-up flying straight along the launch direction, it
 * turns its heading each frame toward a living target car and then moves along it. ResetData must
 * run first, since it sets the target, turn rate, speed, heading and warm-up. The angle math there
 * and in _UpdateRot turns the heading into a signed rotation about z.
 */
using UnityEngine;

public class FollowBullet : BulletBase {
	//自己的目标汽车
	private CarBase TargetCar;

	//开始的方向
	private Vector3 CurrentDirection;

	//转向的速度
	private float ChangeDirSpeed;
	//追踪速度
	private float FollowSpeed;

	//追踪值准备时间
	private float FollowReadyCount;

	protected override void Update() { 
        // Warm-up: with FollowReadyCount 0.15 and FollowSpeed 60, the bullet flies about 9 units
        // straight before it starts to steer.
        if(FollowReadyCount>0) { 
            FollowReadyCount-=Time.deltaTime;

            transform.position+=CurrentDirection * FollowSpeed*Time.deltaTime;
        } else { 
            _Following();
        }
    }

	//子弹的追踪方式 通过方向速度一步一步拿到目标速度
	private void _Following() {
		_TargetDirection ();
		transform.position+=CurrentDirection * FollowSpeed*Time.deltaTime;
		_UpdateRot ();
	}

	private void _TargetDirection() {
		// With no target, or a dead one, the heading is kept and the bullet goes on straight.
		if(TargetCar ==null) {
			return;
		}
		if(!TargetCar.isAlive())
		{
			return;
		}
		Vector3 targetDir=(TargetCar.transform.position-transform.position);
		// Each axis moves toward the unit target direction by at most ChangeDirSpeed·deltaTime and
		// is clamped so it never overshoots; z is left as it is. At 0.8 per second, turning x from
		// 1 to −1 takes 2.5 s. The heading is not renormalised, so its length can differ from 1.
		targetDir.Normalize ();

		//For x
		if(CurrentDirection.x > targetDir.x) {
			CurrentDirection.x-=ChangeDirSpeed * Time.deltaTime;
			if(CurrentDirection.x<targetDir.x) {
				CurrentDirection.x = targetDir.x;
			}
		} else if(CurrentDirection.x < targetDir.x) {
			CurrentDirection.x+=ChangeDirSpeed * Time.deltaTime;
			if(CurrentDirection.x>targetDir.x) {
				CurrentDirection.x = targetDir.x;
			}
		}

		//For y
		if(CurrentDirection.y > targetDir.y) {
			CurrentDirection.y-=ChangeDirSpeed * Time.deltaTime;
			if(CurrentDirection.y < targetDir.y) {
				CurrentDirection.y = targetDir.y;
			}
		} else if(CurrentDirection.y < targetDir.y) {
			CurrentDirection.y+=ChangeDirSpeed * Time.deltaTime;
			if(CurrentDirection.y > targetDir.y) {
				CurrentDirection.y = targetDir.y;
			}
		}
	}
	/// <summary>
	/// Sets the bullet's starting rotation from the launch direction and arms the warm-up. As in
	/// _UpdateRot, the sign of the angle is taken from y.
	/// </summary>
	public override void ResetData(Vector3 Direction, float attack, float ForcePercent, CarBase Target = null) {
		base.ResetData (Direction, attack, ForcePercent, Target);

		// Vector3.Angle is unsigned, so (0,−1,0) gives 90, which becomes a z rotation of −90.
		float angle= Vector3.Angle(Vector3.right,Direction);
		if(Direction.y < 0) {
			angle*=-1;
		}
		transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));

		TargetCar = Target;
		ChangeDirSpeed = 0.8f;
        FollowSpeed = 60;
		CurrentDirection =Direction;

        FollowReadyCount = 0.15f;
	}
	public override DefineEnum.BulletType GetBulletType() {
		return DefineEnum.BulletType.Follow;
	}

    private void _UpdateRot() { 
        if(LockRotation) {
			return;
		}
        float angle;
        angle= Vector3.Angle(Vector3.right,CurrentDirection);
        if(CurrentDirection.y < 0) {
            angle*=-1;
        }

        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, transform.rotation.y, angle));
    }
}
