/*
 * Works out where a poo hit a plane and reacts to it. Poo at least 30 units above the plane's
 * position counts. If it is also at least 220 units left of the plane's position, it is a front
 * hit: the plane's FloatingObject speedY is set, 150 points are added and the going-down sound
 * plays. Otherwise it is a top hit worth 15 points, with a splash. Each case spawns its own stain,
 * attached by Follower with its own offsets, and isHit limits a plane to one hit.
 */
using UnityEngine;

public class PlaneCtrl : MonoBehaviour {
    public GameObject stainFrontObject;
    public GameObject stainTopObject;
    public AudioClip splashSnd;
    public AudioClip goindDownSnd;
    public bool isHit;
    
    private float fallDownSpeed = -10f;
    private float minMarginY = 30f;
    private float frontHitToMarginX = -220;
    private int pointsPerHitFront = 150;
    private int pointsPerHitTop = 15;
    private string pooName = "PigeonsPoo(Clone)";
    
    void Start() {
        isHit = false;
    }
    
    void OnTriggerEnter2D(Collider2D other) {
        if (isHit)
            return;
        
        MainController main = MainController.Instance;
        Pigeon pigeon = Pigeon.Instance;

        if (main != null && pigeon != null) {
            if (string.Equals(other.gameObject.name, pooName)) {
                Camera cam = Camera.main;
                
                // Both margins are the poo's position minus the plane's, taken before any state
                // changes.
                float marginY = other.transform.position.y - transform.position.y;
                float marginX = other.transform.position.x - transform.position.x;
                
                // A hit that is too low returns without setting isHit, so the plane can still be
                // hit later.
                if (marginY < minMarginY)
                    return;
                
                bool isFrontHit = false;
                // Example: poo at x 100 and plane at x 400 give -300, a front hit, while poo at x
                // 350 gives -50, a top hit.
                if (marginX <= frontHitToMarginX) {
                    isFrontHit = true;
                }
                
                Vector3 posS = transform.position;
                // Stains spawn at x -5000, and Follower moves them onto the plane on its next
                // physics step.
                posS.x = -5000f;
                
                // mark this plane as hit
                isHit = true;
                
                bool allowSound = Constants.IsSoundOn();

                if (isFrontHit) {
                    FloatingObject fObj = GetComponent<FloatingObject>();
                    fObj.speedY = fallDownSpeed;
                    
                    GameObject stainObj = (GameObject)Instantiate(stainFrontObject, posS, transform.rotation);
                    
                    Follower follower = stainObj.GetComponent<Follower>();
                    follower.parent = gameObject;
                    // At scale 1 the front stain sits 226 units left and 57 up, on the side the
                    // front-hit margin test selects.
                    follower.marginX = -226;
                    follower.marginY = 57;
                    
                    // add points when stain from poo appears on this plane
                    main.AddPoints(pointsPerHitFront, other.transform.position);
                    AchivementsCtrl.Instance.planesFrontHitWithPoo++;

                    // play sound of hit with poo
                    if (cam != null && allowSound)
                        AudioSource.PlayClipAtPoint(goindDownSnd, cam.transform.position);
                } else {
                    GameObject stainObj = (GameObject)Instantiate(stainTopObject, posS, transform.rotation);
                    
                    Follower follower = stainObj.GetComponent<Follower>();
                    follower.parent = gameObject;
                    // At scale 1 the top stain sits 29 units left and 106 up from the plane's
                    // position.
                    follower.marginX = -29;
                    follower.marginY = 106;
                    
                    // add points when stain from poo appears on this plane
                    main.AddPoints(pointsPerHitTop, other.transform.position);
                    AchivementsCtrl.Instance.planesTopHitWithPoo++;

                    // play sound of hit with poo
                    if (cam != null && allowSound)
                        AudioSource.PlayClipAtPoint(splashSnd, cam.transform.position);
                }
                
                // destroy poo
                Destroy(other.gameObject);
            }
        }
    }
}
