/*
 * Drives the player's pigeon on each physics step. Touch or left-mouse input tilts it up and no
 * input tilts it down. The sine of the tilt sets vertical movement and the cosine sets the
 * reported horizontal speed, while x stays fixed. Landing on the sidewalk means walking, or a
 * broken neck if the dive was too steep or the pigeon was hit, which finishes the game through
 * MainController. While MainController.isHigh holds, rotation is unlimited and each full turn
 * counts as a backflip in AchivementsCtrl.
 */
using UnityEngine;

public class Pigeon : MonoBehaviour {
    /// <summary>
    /// Start renames the object to this value, and EnemyObject recognises the pigeon by it.
    /// </summary>
    public const string Name = "MainPigeon";

    private const float pigeonXPosition = -325f;
    
    public Camera cam;
    public bool isDead;
    public bool isHit;
    public float speed;
    public float rotationUpSpeed = 3;
    public float rotationDownSpeed = 3;
    public float FlyUpSpeed = 15;
    public float fallDownSpeed = 10;
    public float flyXSpeed = 30;
    public float WalkXSpeed = 5;
    public float flyXSpeedHigh = 45;
    public float WalkXSpeedHigh = 70;

    /// <summary>
    /// Net degrees turned: rotation up is added, rotation down and any clamped overshoot are
    /// subtracted, it is never kept below 0, and each full 360 counts one backflip.
    /// </summary>
    public float highRotationChange;

    public bool isEating = true;
    public float maxPositionY = 1890f;
    public float maxPositionYmargin = 80;
    public float sideWalkY = -330;
    public float maxZRotation = 60;
    public float minZRotation = -80;
    public float minSafeZRotation = -50;
    public string imgPigeonFly = "pigeon_fly2";
    public string imgPigeonDead = "pigeon_dead";
    public string imgPigeonHit = "pigeon_hit";

    public bool isFlying;
    public AudioClip flappingSnd;
    public AudioClip voiceSnd;
    public AudioClip breakNectSnd;
    public AudioClip hitSnd;

    public bool isRotationLimit = true;

    private AudioSource audioSource;
    private tk2dSprite sprite;
    private tk2dSpriteAnimator spriteAnimation;
    /// <summary>
    /// Set on the first step of a press, so the flapping sound can start only once per press.
    /// </summary>
    private bool touchStarted = false;
    private bool walkStarted = false;
    private long WalkStartMs = -1;
    private long WalkStopMs = -1;
    private long flyStartMs = -1;
    private long flyStopMs = -1;
    private long flyTopStartMs = -1;
    private long flyTopStopMs = -1;

    private MainController mainCtrl;

    private bool isSoundOn = false;

    private static Pigeon instance;
    /// <summary>
    /// When no pigeon has run Awake, this logs an error and still returns null.
    /// </summary>
    public static Pigeon Instance {
        get {
            if (instance == null)
                Debug.LogError("Pigeon instance does not exist");
            
            return instance;
        }
    }
    
    // Use this for initialization
    void Awake () {
        instance = this;
    }
    
    void Start () {
        transform.name = Name;
        
        touchStarted = false;
        walkStarted = false;
        cam = Camera.main;
        mainCtrl = MainController.Instance;
        
        sprite = GetComponent<tk2dSprite>();
        audioSource = GetComponent<AudioSource>();
        spriteAnimation = GetComponent<tk2dSpriteAnimator>();
        
        isEating = true;
        isDead = false;
        isHit = false;
    }
        
    public void SetRotation(float rotation){
        Vector3 rot = transform.eulerAngles;
        rot.z = rotation;
        transform.eulerAngles = rot;
    }
    
    void FixedUpdate() {
        if (cam == null)
            return;
        
        if (!isDead) {
            if (mainCtrl == null)
                mainCtrl = MainController.Instance;
            
            // Rotation limits apply only when not high, and the backflip count is reset on every
            // step that is not high.
            isRotationLimit = !mainCtrl.isHigh;
            
            if (!mainCtrl.isHigh) {
                AchivementsCtrl.Instance.performedBackflips = 0;
            }
            
            if (highRotationChange >= 360) {
                AchivementsCtrl.Instance.performedBackflips++;
                highRotationChange -= 360;
            }
            
            if (highRotationChange < 0) {
                highRotationChange = 0;
            }
            
            isSoundOn = Constants.IsSoundOn();

            bool goUp = false;
            // Input counts while the screen is touched or the left mouse button is held, but not
            // while a UI button is pressed with a single touch, and never after a hit. A second
            // finger lets the pigeon fly while a button is held.
            if ((Input.touchCount >= 1 || Input.GetMouseButton(0)) && (!mainCtrl.isAnyButtonPressed || Input.touchCount > 1) && !isHit) {
                goUp = true;
                isEating = false;
                
                if (!touchStarted) {
                    touchStarted = true;
                    if (cam != null && isSoundOn && !audioSource.isPlaying) {
                        audioSource.clip = flappingSnd;
                        audioSource.Play();
                    }
                }
            } else {
                touchStarted = false;
                // isEating starts true and only the first press clears it, so before any input the
                // pigeon plays the eating clip and the rest of the step, movement included, is
                // skipped.
                if (isEating) {
                    Eat();
                    return;
                }

                goUp = false;
            }

            Vector3 localRot = new Vector3();
            localRot.x = transform.eulerAngles.x;
            localRot.y = transform.eulerAngles.y;
            localRot.z = transform.eulerAngles.z;
            // Euler angles come in as 0 to 360, and mapping values above 180 to negatives keeps
            // the comparisons signed, so 350 becomes -10.
            if (localRot.z > 180) {
                localRot.z = localRot.z - 360;
            }

            if (goUp) {
                // Near the ceiling (above 1810 with the defaults) an upward tilt is turned back
                // down, never below 1 degree, and highRotationChange loses exactly the turn made.
                if (transform.position.y > maxPositionY - maxPositionYmargin && localRot.z > 0) {
                    localRot.z = transform.eulerAngles.z - rotationDownSpeed;
                    
                    if (localRot.z <= 1) {
                        localRot.z = 1;
                    }

                    highRotationChange -= transform.eulerAngles.z - localRot.z;
                    goUp = false;
                } else {
                    // This starts from the raw angle, so 350 plus 3 gives 353, which the second
                    // normalization below turns into -7.
                    localRot.z = transform.eulerAngles.z + rotationUpSpeed;
                    
                    // At sidewalk height the FlyUp clip is skipped, though the tilt still rises.
                    if (transform.position.y > sideWalkY) {
                        FlyUp();
                    }

                    highRotationChange += rotationUpSpeed;
                }
            } else {
                localRot.z = transform.eulerAngles.z - rotationDownSpeed;

                highRotationChange -= rotationDownSpeed;

                if (transform.position.y > sideWalkY) {
                    FlyDown();
                }
            }

            if (localRot.z > 180) {
                localRot.z = localRot.z - 360;
            }

            // Clamping also removes the overshoot from highRotationChange, so it counts only
            // rotation that happened: 62 against a limit of 60 subtracts 2.
            if (isRotationLimit) {
                if (localRot.z > maxZRotation) {
                    highRotationChange -= localRot.z - maxZRotation;
                    localRot.z = maxZRotation;
                } else if (localRot.z < minZRotation) {
                    highRotationChange += minZRotation - localRot.z;
                    localRot.z = minZRotation;
                }
            }

            Vector3 pos = new Vector3();
            // Vertical step per physics update: at 30 degrees the sine is 0.5, giving 7.5 up with
            // FlyUpSpeed 15; at -30 degrees it gives 5 down with fallDownSpeed 10.
            float positionShift = Mathf.Sin(Mathf.Deg2Rad * localRot.z);

            if (positionShift > 0) {
                positionShift = positionShift * FlyUpSpeed;
            } else {
                positionShift = positionShift * fallDownSpeed;
            }
            
            pos.x = transform.position.x;
            pos.y = transform.position.y + positionShift;
            pos.z = transform.position.z;
            
            isFlying = true;

            // Landing steeper than minSafeZRotation (-50), or while hit, breaks the neck;
            // otherwise the pigeon walks level at sidewalk height.
            if (pos.y <= sideWalkY) {
                if (localRot.z < minSafeZRotation || isHit) {
                    BreakNect();
                } else {
                    Walk();
                }
                
                isFlying = false;

                localRot.z = 0;
                pos.y = sideWalkY;
            } else {
                float _flyXSpeed = flyXSpeed;
                if (mainCtrl.isHigh) {
                    _flyXSpeed = flyXSpeedHigh;
                }
                // Horizontal speed follows the cosine of the tilt, so at 60 degrees with flyXSpeed
                // 30 the speed is 15; steeper climbs trade away forward speed.
                speed = _flyXSpeed * Mathf.Cos(Mathf.Deg2Rad * localRot.z);
            }
            
            if (pos.y > maxPositionY) {
                pos.y = maxPositionY;
            }

            // x is pinned to -325 on every step, so horizontal motion shows only in speed.
            pos.x = pigeonXPosition;

            transform.eulerAngles = localRot;
            transform.position = pos;
        }
        
        // This also runs when dead, where speed is already 0; while high, a tilt past 90 degrees
        // gives a negative cosine, which this turns positive.
        speed = Mathf.Abs(speed);
    }
    
    /// <summary>
    /// Cuts the time left to Constants.TIME_LEFT_AFTER_HIT_MS and shows the hit sprite. Once isHit
    /// is set, input is ignored, so the pigeon tilts down and breaks its neck on landing.
    /// </summary>
    public void hitPigeon() {
        if (isHit)
            return;
        
        if (cam != null && isSoundOn) {
            AudioSource.PlayClipAtPoint(hitSnd, cam.transform.position);
        }

        mainCtrl.TimeLeftMs = Constants.TIME_LEFT_AFTER_HIT_MS;
        ShowSprite(imgPigeonHit);
        
        isHit = true;
    }
    
    /// <summary>
    /// The sound plays only if the pigeon is not yet dead, and once isDead is set FixedUpdate skips
    /// all movement, so it does not call this again.
    /// </summary>
    void BreakNect() {
        if (!isDead) {
            if (cam != null && isSoundOn) {
                AudioSource.PlayClipAtPoint(breakNectSnd, cam.transform.position);
            }
        }
        
        ShowSprite(imgPigeonDead);
        
        isDead = true;
        speed = 0;

        mainCtrl.FinishGame();
    }
    
    void Eat() {
        speed = 0;
        isFlying = false;

        AnimateClip("Eat");
        walkStarted = false;
    }
    
    void FlyUp() {
        AnimateClip("Fly");
        walkStarted = false;
    }
    
    void FlyDown() {
        if (!isHit) {
            ShowSprite(imgPigeonFly);
        } else {
            ShowSprite(imgPigeonHit);
        }
        
        walkStarted = false;
    }
    
    void Walk() {
        AnimateClip("Walk");
        
        speed = WalkXSpeed;
        
        if (mainCtrl.isHigh) {
            speed = WalkXSpeedHigh;
        }
        
        // Eat, FlyUp and FlyDown clear walkStarted, so the voice plays once per landing; with
        // sound off it stays false.
        if (!walkStarted) {
            if (cam != null && isSoundOn) {
                AudioSource.PlayClipAtPoint(voiceSnd, cam.transform.position);
                walkStarted = true;
            }
        }
    }

    public void ShowSprite(string spriteName) {
        // Stops any playing clip first, so the animator does not replace the chosen static frame.
        if (spriteAnimation.IsPlaying(spriteAnimation.CurrentClip))
            spriteAnimation.Stop();
        
        int id = sprite.Collection.GetSpriteIdByName(spriteName);
        sprite.SetSprite(id);
    }
    
    private void AnimateClip(string clipName) {
        tk2dSpriteAnimationClip clip = spriteAnimation.GetClipByName(clipName);
        
        // Calling this on every step does not restart a clip that is already running.
        if (!spriteAnimation.IsPlaying(clip))
            spriteAnimation.Play(clip);
    }
}
