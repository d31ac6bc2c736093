/*
 * Turns a poo landing on a person into a stain. It zeroes the person's FloatingObject speeds,
 * stops the animation and spawns a stain attached through Follower. It then adds points, raises
 * the people-hit achievement counter, destroys the poo and plays a splash. isHit limits this to
 * one stain per person.
 */
using UnityEngine;

public class Person : MonoBehaviour {
    public GameObject stainObject;
    public AudioClip splashSnd;
    public bool isHit;
    
    private float minMarginY = 44f;
    private int pointsPerHit = 50;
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
                
                // Poo less than 44 units above this person's position is ignored without setting
                // isHit, so the same person can still be hit by a later, higher poo.
                float marginY = other.transform.position.y - transform.position.y;
                
                if (marginY < minMarginY)
                    return;
                
                Camera cam = Camera.main;
                
                Vector3 posS = transform.position;
                // The stain starts at x -5000, and on its next physics step its Follower moves it
                // onto the person, offset by 13 and 57 scaled by the person's scale.
                posS.x = -5000f;
                
                FloatingObject fObj = GetComponent<FloatingObject>();
                fObj.speedX = 0f;
                fObj.speedY = 0f;
                
                tk2dSpriteAnimator anim = GetComponent<tk2dSpriteAnimator>();
                anim.Stop();
                
                GameObject stainObj = (GameObject)Instantiate(stainObject, posS, transform.rotation);
                
                Follower follower = stainObj.GetComponent<Follower>();
                follower.parent = gameObject;
                follower.marginX = 13f;
                follower.marginY = 57f;
                
                // mark this person as hit
                isHit = true;
                
                // add points when stain from poo appears on this person
                main.AddPoints(pointsPerHit, other.transform.position);
                AchivementsCtrl.Instance.peopleHitWithPoo++;
                Debug.Log("PERSON HIT: " + AchivementsCtrl.Instance.peopleHitWithPoo.ToString());
                
                // destroy poo
                Destroy(other.gameObject);
                
                // play sound of hit with poo
                bool allowSound = Constants.IsSoundOn();
                if (cam != null && allowSound)
                    AudioSource.PlayClipAtPoint(splashSnd, cam.transform.position);
            }
        }
    }
}
