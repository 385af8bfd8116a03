/*
 * Throws a rigidbody object on each allowed finger swipe and hides the throw target until a
 * respawn delay passes. OnSwipe turns the swipe into a unit XY direction with the swipe speed in
 * Z, EmitInDirection turns that into a fire direction and capped speed, and Fire plays a sound,
 * spawns the object and pushes it. throwBoolean, throwTimer, canThrow and fireVel are static, so
 * all instances share them.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class objectThrow : MonoBehaviour
{
    
    [NonSerialized]
    public static float throwTimer;
    [NonSerialized]
    public static bool throwBoolean;
    public AudioClip throwSound;
    public Rigidbody thrownObject;
    public GameObject throwUItarget;
    public float throwRespawmTime = 1;
    public float throwForce;
    public Vector3 throwPosOffset;
    public string thrownObjectName;
    public float upVectorScalar = 1;
    
    [NonSerialized]
    static public bool canThrow=true;
    public float velMax;
    [NonSerialized]
    public static float fireVel=.1f;
    // Adapt makes a new delegate on each call, so the one subscribed is kept to unsubscribe it.
    FingerGestures.FingerSwipeEventHandler swipeHandler;

	public void OnEnable()
	{
		swipeHandler = SwipeEventAdapter.Adapt(OnSwipe);
		FingerGestures.OnFingerSwipe += swipeHandler;
	}

	public void OnDisable()
	{
		FingerGestures.OnFingerSwipe -= swipeHandler;
	}

	// A swipe throws unless throwing is off or the last throw's object is still respawning.
	void OnSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if(!canThrow || throwBoolean)
			return;
		// Any other direction leaves this at zero, which still yields a straight (0, 0, -1) throw.
		Vector2 vDir = Vector2.zero;
		switch(direction)
		{
			case FingerGestures.SwipeDirection.Right: vDir = new Vector2(1, 0); break;
			case FingerGestures.SwipeDirection.Left: vDir = new Vector2(-1, 0); break;
			case FingerGestures.SwipeDirection.Up: vDir = new Vector2(0, 1); break;
			case FingerGestures.SwipeDirection.Down: vDir = new Vector2(0, -1); break;
		}
		EmitInDirection(new Vector3(vDir.x, vDir.y, velocity));
	}

    public void Update () 
    {	
       // While a throw is pending the target stays hidden and the timer counts; once it passes
       // throwRespawmTime, 1 second by default, the target returns and the next swipe can throw.
       if(throwBoolean && throwTimer > throwRespawmTime)
       {
           throwTimer = 0;
           throwUItarget.renderer.enabled = true;
           throwUItarget.collider.enabled = true;
           throwBoolean = false;
       }
       else if(throwBoolean)
       {
           throwUItarget.renderer.enabled = false;
           throwUItarget.collider.enabled = false;
           throwTimer+=Time.deltaTime;
       }
    }

	public void EmitInDirection(Vector3 vDirXY_VelZ)
	{
		// For a Right swipe, (1, 0) becomes (-1, 0, 0), then (-1, 0, -1) once z is set, normalized
		// to about (-0.71, 0, -0.71).
		Vector3 vFire = new Vector3(-vDirXY_VelZ.x, vDirXY_VelZ.y, 0);
		vFire = Vector3.Normalize(vFire);
		vFire.z = -1;
		vFire = Vector3.Normalize(vFire);

		fireVel = vDirXY_VelZ.z;
		// Speed is capped only from above.
		if(fireVel > velMax)
			fireVel=velMax;
			
		Fire(vFire, fireVel);
	}

	public void Fire(Vector3 vDir, float fVel)
	{
		audio.pitch = UnityEngine.Random.Range(0.9f, 1.2f);
		audio.PlayOneShot(throwSound);
		throwBoolean = true;
		// Scaling y after normalizing leaves the vector longer or shorter than unit length unless
		// upVectorScalar is 1.
		vDir.y = vDir.y*upVectorScalar;
		Rigidbody nRb = Instantiate(thrownObject, transform.position, UnityEngine.Random.rotation) as Rigidbody;

		nRb.mass = 0.1f;
        
        Vector3 nPos = nRb.position;
        nPos.x = nPos.x+throwPosOffset.x;
        nPos.y = nPos.y+throwPosOffset.y;
        nPos.z = nPos.z+throwPosOffset.z;
        nRb.position = nPos;
		
        nRb.AddForce(vDir*throwForce*fVel);
        // The name is set before the new object's Start runs, so objectTidy on it can compare it
        // with tidyName.
        nRb.name = thrownObjectName;
	}
}
