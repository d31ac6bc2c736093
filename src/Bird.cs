/*
 * Scores a poo hit on this bird. It sets the bird's FloatingObject speedY to goDownSpeed, stops
 * the animation and shows a fixed hit sprite, and bumps an achievement counter chosen by the
 * object's name. It then adds points, destroys the poo and plays a splash. isHit makes this happen
 * once per bird, and marking the sibling EnemyObject dead makes that component's trigger handler
 * return early afterwards, so the bird can no longer explode or hurt the pigeon.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
    public string hitSprite;
    public AudioClip splashSnd;
    public bool isHit;
    
    private int pointsPerHit = 70;
    private float goDownSpeed = -6f;
    private string pooName = "PigeonsPoo(Clone)";
    
    void Start() {
        isHit = false;
    }
    
    /// <summary>
    /// Only a collider whose object name exactly equals pooName counts, and both singletons must
    /// exist or the contact is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {       
        if (isHit)
            return;
        
        MainController main = MainController.Instance;
        Pigeon pigeon = Pigeon.Instance;
        
        if (main != null && pigeon != null) {
            if (string.Equals(other.gameObject.name, pooName)) {
                Camera cam = Camera.main;
                
                FloatingObject fObj = GetComponent<FloatingObject>();
                fObj.speedY = goDownSpeed;
                
                tk2dSpriteAnimator anim = GetComponent<tk2dSpriteAnimator>();
                anim.Stop();
                
                tk2dSprite sprite = GetComponent<tk2dSprite>();
                sprite.SetSprite(hitSprite);
                
                // Each name is checked with and without the "(Clone)" suffix Unity adds to
                // instantiated copies, so both placed and spawned birds count.
                if (gameObject.name == "BoldEagle" || gameObject.name == "BoldEagle(Clone)") {
                    AchivementsCtrl.Instance.boldEaglesHitWithPoo++;
                } else if (gameObject.name == "BadPigeon" || gameObject.name == "BadPigeon(Clone)") {
                    AchivementsCtrl.Instance.pigeonsHitWithPoo++;
                }
                
                // mark this bird as hit
                isHit = true;

                // add points for hitting this bird with poo
                main.AddPoints(pointsPerHit, other.transform.position);
                
                // destroy poo
                Destroy(other.gameObject);
                
                // play sound of hit with poo
                bool allowSound = Constants.IsSoundOn();
                if (cam != null && allowSound)
                    AudioSource.PlayClipAtPoint(splashSnd, cam.transform.position);
                
                EnemyObject enemyObj = GetComponent<EnemyObject>();
                if (enemyObj != null) {
                    enemyObj.isDead = true;
                }
            }
        }
    }
}
