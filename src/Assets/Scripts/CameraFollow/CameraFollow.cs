/*
 * Moves the camera with the player. x only ever advances to the player's x, y follows the player
 * only while follow is true, and Player parallax events shift y by a scaled delta. It subscribes
 * to Player's static events while enabled and unsubscribes when disabled. Start sizes the child
 * ColliderBox to the view width and puts DoorStopPos at the view's right edge. Once that marker
 * lies right of the endDoor object, stopCam halts all following, and this class never clears it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public GameObject player;
	bool follow;
	bool stopCam;
	
	
	public GameObject HighScoreParticle;
	
	public GameObject SecondCam;

    Thinksquirrel.Utilities.CameraShake camShake;

    public GameObject TriggerUnder;

	
	/// <summary>
	/// Scales parallax deltas; for example, with 0.15 a delta of 2 lowers the camera by 0.3 local
	/// units.
	/// </summary>
	public float parallaxFactor = .15f;

    public GameObject DoorStopPos;
    public GameObject EndDoor;

    public ColliderBox colBox;
	
	void Start()
	{
        camShake = gameObject.GetComponent<Thinksquirrel.Utilities.CameraShake>();
        colBox = gameObject.GetComponentInChildren<ColliderBox>();
        // Orthographic size is half the view height, so width = 2 × size × aspect; for example,
        // size 5 at aspect 16/9 gives a view about 17.8 units wide.
        float height = 2f * Camera.main.orthographicSize;
        float width = height * Camera.main.aspect;
        colBox.SetColliderWidth(width);

        // Viewport (1,1) is the top-right corner; only its x is kept, which puts the door stop on
        // the view's right edge at the camera's height.
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        DoorStopPos.transform.position = new Vector2(pos.x, gameObject.transform.position.y);
        EndDoor = GameObject.FindWithTag("endDoor");
	}
	
	void OnEnable()
	{
		Player.onParalax += HandleonParalax;
		Player.onParalaxLand += HandleonParalaxLand;
		Player.onSewerEnter += HandleonSewerEnter;
		Player.onSewerStart += HandleonSewerStart;
		Player.onSewerExit += HandleonSewerExit;
		Player.onHighscore += HandleonHighscore;
        Player.onCameraShake += HandleonCameraShake;

        Player.onHole += HandleonHole;
        Player.onHoleExit += HandleonHoleExit;
	}
	
	/// <summary>
	/// Static events hold references to their handlers, so removing them here stops a disabled
	/// camera from still being called.
	/// </summary>
	void OnDisable()
	{
		Player.onParalax -= HandleonParalax;
		Player.onParalaxLand -= HandleonParalaxLand;
		Player.onSewerEnter -= HandleonSewerEnter;
		Player.onSewerStart -= HandleonSewerStart;
		Player.onSewerExit -= HandleonSewerExit;
		Player.onHighscore -= HandleonHighscore;
        Player.onCameraShake -= HandleonCameraShake;

        Player.onHole -= HandleonHole;
        Player.onHoleExit -= HandleonHoleExit;
	}

    void HandleonHole()
    {
        TriggerUnder.SetActive(false);
    }

    void HandleonHoleExit()
    {
        TriggerUnder.SetActive(true);
    }

    void HandleonCameraShake()
    {
        camShake.Shake();
    }
	
	void HandleonHighscore()
	{
		HighScoreParticle.SetActive(true);
	}
	
	void HandleonParalax(float delta)
	{
		Vector3 pos = transform.localPosition;
		pos.y -= delta * parallaxFactor;
		transform.localPosition = pos;
	}
	
	void HandleonParalaxLand(float delta)
	{
			Vector3 pos = transform.localPosition;
			pos.y -= delta * parallaxFactor;
			transform.localPosition = pos;
	}

	void HandleonSewerExit()
	{
		follow = true;
	}
	
	void HandleonSewerStart()
	{
		follow = false;
	}
	
	void HandleonSewerEnter()
	{
		follow = true;
	}

    void Update()
	{
        if (!stopCam)
        {
            // Only moves right; a player behind the camera's x leaves it where it is.
            if (player.transform.position.x >
            transform.position.x)
            {
                gameObject.transform.position = new Vector3(
                player.transform.position.x,
                gameObject.transform.position.y,
                gameObject.transform.position.z
                );
            }

            if (follow)
            {
                gameObject.transform.position = new Vector3(
                gameObject.transform.position.x,
                player.transform.position.y,
                gameObject.transform.position.z
                );
            }
        }

        // Without an object tagged endDoor, stopCam is never set and the camera keeps following.
        if (EndDoor != null)
        {
            if (DoorStopPos.transform.position.x > EndDoor.transform.position.x)
            {
                stopCam = true;
            }
        }
	}	
}
