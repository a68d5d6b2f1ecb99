/*
 * Moves a pooled bullet each frame and turns it into a fishing-net hit when it reaches a fish. An
 * unlocked bullet flies straight and bounces off the screen edges in GS. A locked bullet steers
 * toward its target fish's collider centre until that fish can no longer be hit. Every frame a ray
 * is cast along +z on the Fish layer. A hit plays a pooled net particle, returns the bullet to its
 * pool and reports the result through callbacks. All callbacks arrive through init, so init must
 * run before the first Update.
 */
using UnityEngine;
using System.Collections;

public class BulletControl : MonoBehaviour
{
    public Transform fishNetPrefab;
    /// <summary>
    /// Callbacks supplied by init: the net-area fish query, the hit report, the off-screen test and
    /// pool get/put.
    /// </summary>
    event System.Func<Vector3, float, FishControl, FishControl[]> _checkNetFish;
    event System.Action<string, string> _reportHit;
    event System.Func<Vector3, bool> _CheckOffScreen;
    event System.Func<SystemPoolType, Transform, Transform> _GetFromtoPool;
    event System.Action<SystemPoolType, Transform> _PutIntoPool;
    private int colliderType = 0;
    private Vector3 direction;
    private float speed = 0;
    private bool isLock = false;
    private FishControl lockFish = null;
    private TorpedoType torpedoType = TorpedoType.None;
    private Vector3 targetPos;
    private float lastDistance = 0;
    private float deltaDistance = 0;
    private string bulletId = null;
    private LayerMask fishmask;
    private float netSize;
    private FishControl hittedFish = null;
    private bool mStartTurn = false;
    private int batteryIndex;
    private GameSetting GS;

    void Awake()
    {
        GS = Resources.Load("Database/GameSetting") as GameSetting;
    }
    // Use this for initialization
    void Start()
    {
        fishmask = 1 << LayerMask.NameToLayer("Fish");
    }
    // Update is called once per frame
    void Update()
    {
        if (!isLock)
        {
            //bullet off the screen check
            bool isOffScreen = _CheckOffScreen(this.transform.position);
            // Once the bullet is off screen, its direction and rotation are left as they are and
            // it keeps moving out.
            if (isOffScreen == false) //not off
            {
                // Only one edge is handled per frame, and only while the bullet is still heading
                // outward, so a bullet past an edge and already returning is not flipped back.
                // Example: past maxLeft with direction (-0.6, 0.8), the direction becomes (0.6,
                // 0.8).
                if (this.transform.position.x < GS.screenEdge.maxLeft && direction.x < 0)
                {
                    direction = new Vector3(-direction.x, direction.y, 0);
                }
                else if (this.transform.position.x > GS.screenEdge.maxRight && direction.x > 0)
                {
                    direction = new Vector3(-direction.x, direction.y, 0);
                }
                else if (this.transform.position.y < GS.screenEdge.maxBack && direction.y < 0)
                {
                    direction = new Vector3(direction.x, -direction.y, 0);
                }
                else if (this.transform.position.y > GS.screenEdge.maxForward && direction.y > 0)
                {
                    direction = new Vector3(direction.x, -direction.y, 0);
                }
                setRotation(direction);
            }
        }
        else
        {
            // When the locked fish stops accepting collisions, the lock is dropped and the bullet
            // keeps its last direction.
            if (lockFish.canCollider)
            {
                if (mStartTurn)
                {
                    // Aims at the collider's bounds centre flattened to z = 0, so the bullet turns
                    // toward it within the screen plane.
                    Vector3 temp = lockFish.MainBoxCollider.bounds.center;
                    Vector3 lockPosition = new Vector3(temp.x, temp.y, 0);
                    Vector3 targetDirection = lockPosition - this.transform.position;
                    direction = new Vector3(targetDirection.x, targetDirection.y, 0).normalized;
                    setRotation(direction);
                }
            }
            else
            {
                isLock = false;
            }
        }
        // Collision is checked before the move, so a hit sends the bullet back to the pool before
        // it moves this frame. direction is a world direction and the bullet already faces it.
        checkCollider();
        this.transform.Translate(speed * direction * Time.deltaTime, Space.World);
    }

    public void init(Vector3 _direction, float _speed,
                    bool _isLock, FishControl _lockFish, string _bulletId,
                    float _netSize, int _batteryIndex,
                        System.Func<Vector3, float, FishControl, FishControl[]> onchecknetfish,
                        System.Action<string, string> onreporthit,
                        System.Func<Vector3, bool> checkOffScreen,
                        System.Func<SystemPoolType, UnityEngine.Transform, UnityEngine.Transform> getfromtoPool,
                        System.Action<SystemPoolType, UnityEngine.Transform> putIntoPool)
    {
        direction = _direction;
        speed = _speed;
        isLock = _isLock;
        lockFish = _lockFish;
        bulletId = _bulletId;
        netSize = _netSize;
        batteryIndex = _batteryIndex;
        _checkNetFish = onchecknetfish;
        _reportHit = onreporthit;
        _CheckOffScreen = checkOffScreen;
        _GetFromtoPool = getfromtoPool;
        _PutIntoPool = putIntoPool;
        // For battery 1 the bullet flies straight for 0.075 s (waitTurn) before it starts homing;
        // other batteries home from the first frame.
        if (isLock)
        {
            if (batteryIndex == 1)
            {
                mStartTurn = false;
                StartCoroutine(waitTurn());
            }
            else
            {
                mStartTurn = true;
            }
        }
    }
    private void checkCollider()
    {
        // Casts from the bullet along +z as far as GS.RaycastDistance, against Fish-layer
        // colliders only.
        RaycastHit[] hits = Physics.RaycastAll(this.transform.position, Vector3.forward, GS.RaycastDistance, fishmask);
        if (hits.Length > 0)
        {
            // An unlocked bullet looks only at the first entry. A locked bullet scans every hit,
            // looking for its own target.
            int t = isLock ? hits.Length : 1;
            for (int i = 0; i < t; i++)
            {
                if (hits[i].point.z < GS.RaycastDistance)
                {
                    FishControl fish = hits[i].collider.gameObject.GetComponent<FishControl>();
                    // Sped-up fish are passed through. If the locked target is sped up, the lock
                    // is released and the bullet goes on straight.
                    if (fish.isSpeedUp)
                    {
                        if (isLock)
                        {
                            if (fish.id == lockFish.id)
                            {
                                isLock = false;
                            }
                        }
                        continue;
                    }
                    else
                    {
                        if (isLock)
                        {
                            if (fish.id == lockFish.id)
                            {
                                fish.OnHit();
                                hittedFish = fish;
                                onHit(this.transform.position);
                            }
                        }
                        else
                        {
                            fish.OnHit();
                            hittedFish = fish;
                            onHit(this.transform.position);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the bullet back to the pool before reporting. The activeSelf check keeps a bullet that
    /// is already inactive from being pooled again.
    /// </summary>
    private void onHit(Vector3 pos)
    {
        playFishNetParticle(pos);
        if (this.transform.gameObject.activeSelf)
        {
            _PutIntoPool(SystemPoolType.BulletPool, this.transform);
        }
        // A locked shot reports the locked fish's id directly, without a net query.
        if (isLock)
        {
            if (bulletId != null && _reportHit != null)
            {
                _reportHit(lockFish.id, bulletId);
            }
        }
        else
        {
            if (_checkNetFish != null)
            {
                // Asks for the fish caught in a net of netSize around the hit point; the fish that
                // was struck is passed along as well.
                FishControl[] results = _checkNetFish(pos, netSize, hittedFish);
                System.Collections.Generic.List<string> killTemp = new System.Collections.Generic.List<string>();
                if (results.Length > 0)
                {
                    foreach (var i in results)
                    {
                        i.OnHit();
                        killTemp.Add(i.id);
                    }
                    if (bulletId != null && _reportHit != null)
                    {
                        // Battery 3 reports every caught id joined by commas, such as "a,b". The
                        // others report one id picked at random, an index in 0..Length-1, for
                        // example 0–2 for three fish.
                        if (batteryIndex == 3)//3D
                        {
                            _reportHit(string.Join(",", killTemp.ToArray()), bulletId);
                        }
                        else
                        {
                            _reportHit(results[Random.Range(0, results.Length)].id, bulletId);
                        }
                    }
                }
                else
                {
                    if (bulletId != null && _reportHit != null)
                    {
                        // A net that catches nothing still reports the bullet, with a null fish
                        // id.
                        _reportHit(null, bulletId);
                    }
                }
            }
        }
    }

    private void playFishNetParticle(Vector3 pos)
    {
        Transform netEff = _GetFromtoPool(SystemPoolType.ParticlePool, fishNetPrefab);
        netEff.position = pos;
        netEff.GetComponent<ParticleSystem>().Play();
        netEff.GetComponent<UIParticle>().waitPlayEnd();
    }

    /// <summary>
    /// Turns the bullet so its up axis points along direction, measuring the angle from +y.
    /// Example: (1, 1) gives atan(1) = 45°, so z = -45. For (0, -1) the angle is 0 + 180 = 180. For
    /// (1, 0), x / y is infinite, giving 90°. Only a zero vector gives 0/0 = NaN, and then the
    /// bullet goes back to the pool.
    /// </summary>
    private void setRotation(Vector3 direction)
    {
        float ang = Mathf.Atan(direction.x / direction.y) * 180.0f / 3.14159f;
        if (direction.y < 0)
        {
            ang += 180;
        }

        if (float.IsNaN(ang))
        {
            Debug.LogWarning("[Bullet Control] Rotote Bullet Error! ");
            if (this.transform.gameObject.activeSelf)
            {
                _PutIntoPool(SystemPoolType.BulletPool, this.transform);
            }
        }
        else
        {
            this.transform.localEulerAngles = new Vector3(0, 0, -ang);
        }
    }

    private IEnumerator waitTurn()
    {
        yield return new WaitForSeconds(0.075f);
        mStartTurn = true;
    }
}
