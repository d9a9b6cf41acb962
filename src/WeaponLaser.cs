/*
 * Keeps a single laser object, created on the first shot and reactivated on later ones; each shot
 * places it at the launch point and links it back to this weapon. Each frame, after the base fire
 * logic, the head sweeps about z. GetCurrentDirection and GetFirePos report the beam's direction
 * and origin from the head's StartPos and FirePos children.
 */
using UnityEngine;

public class WeaponLaser : WeaponBase {
    public Transform HeadRotater;

	private Transform FirePosOnHead;
	private Transform StartPosOnHead;

	private GameObject OnlyLaser;

	private Vector3 RotCache;
	private float RotAddition;
    // Use this for initialization
    void Start () {
		FirePosOnHead = HeadRotater.FindChild("FirePos");
		StartPosOnHead = HeadRotater.FindChild("StartPos");
		RotCache = Vector3.zero;
		RotAddition = 5;
	}

    // Update is called once per frame
	protected override void Update ()
    {  	
		base.Update ();

		RotSelf ();
    }
	
	protected override void _FireUpdate ()
	{
		base._FireUpdate ();
	}

    protected override void CreateBullet(Vector3 LimitDir)
    {
		if(OnlyLaser) {
			OnlyLaser.SetActive(true);
			//对应的喷出来
		} else {
			BulletLaser  tmpBulletLaser= BulletObj != null ? BulletObj.GetComponent<BulletLaser>() : null;
			if(BulletObj == null || tmpBulletLaser == null)
	        {
	            return;
	        }

			// The magazine is charged only when the laser is first created, not on each
			// reactivation.
			BulletStorageCount --;
	       
	        OnlyLaser = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(BulletObj.name);
	        if (OnlyLaser == null)
	        {
				OnlyLaser = Object.Instantiate(BulletObj);
				OnlyLaser.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetEffectLayer();
	        }
		}

		BulletLaser temp2BulletLaser=OnlyLaser.GetComponent<BulletLaser>();
		temp2BulletLaser.SelfLauncher = this;

		temp2BulletLaser.ResetData(Vector3.zero,Config.Attack,0,null);
		OnlyLaser.transform.position=LaunchTransform.position;
    }

    public Vector3 GetCurrentDirection()
    {
		Vector3 dir = FirePosOnHead.position - StartPosOnHead.position;
		Debug.Log("GetCurrentDirection===>"+dir);
		return dir.normalized;
    }

	public Vector3 getCurrentRot(){
		return RotCache;
	}

	public Transform GetFirePos(){
		return FirePosOnHead;
	}
	
	private void RotSelf(){
		RotCache.z += Time.deltaTime * RotAddition;
		// RotAddition starts at 5 and becomes 10 once z is below 15. After that the head swings
		// between 15 and 45 degrees.
		if(RotCache.z >= 45){
			RotAddition = -10;
		}
		else if(RotCache.z < 15){
			RotAddition = 10;
		}
		
		HeadRotater.localRotation = Quaternion.Euler(RotCache);
	
	}
}
