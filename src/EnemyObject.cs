/*
 * Handles contact between an enemy and the pigeon, recognised by Pigeon.Name. While
 * MainController.isHigh is set, the enemy dies: it gets an explosion, points and an achievement,
 * and MainController.highCyclesLeft is cut. Otherwise a flying pigeon is hit. isDead, which Bird
 * also sets, makes every later contact do nothing.
 */
using UnityEngine;

public class EnemyObject : MonoBehaviour {
    public GameObject explosionObject;
    public bool isDead = false;

    private ExplosionObject explosionObj;
    private int pointsPerExplosion = 100;
    private float speedYDead = -6f;

    // Use this for initialization
    void Start () {
        isDead = false;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (isDead)
            return;
        
        Pigeon pigeon = Pigeon.Instance;
        MainController main = MainController.Instance;

        if (pigeon != null && main != null) {
            if (string.Equals(other.gameObject.name, Pigeon.Name)) {
                if (main.isHigh) {
                    // The explosion is spawned at x -5000 and gets this enemy as its parent.
                    Vector3 pos = transform.position;
                    pos.x = -5000f;
                    
                    GameObject explosion = (GameObject)Instantiate(explosionObject, pos, transform.rotation);
                    this.explosionObj = explosion.GetComponent<ExplosionObject>();
                    this.explosionObj.parent = gameObject;
                    
                    FloatingObject fObj = GetComponent<FloatingObject>();
                    if (fObj != null) {
                        fObj.speedY = speedYDead;
                    }
                    isDead = true;
                    
                    main.AddPoints(pointsPerExplosion, pigeon.transform.position);

                    if (gameObject.name == "Plane" || gameObject.name == "Plane(Clone)") {
                        AchivementsCtrl.Instance.destroyedPlanesAfterPill++;
                    }
                    
                    // Caps the remaining high cycles at 50 after a kill: 120 left becomes 50,
                    // while 30 stays 30.
                    int compensationCyclesLeft = 50;
                    if (main.highCyclesLeft > compensationCyclesLeft) {
                        main.highCyclesLeft = compensationCyclesLeft;
                    }
                } else {
                    // A pigeon that is eating or walking on the sidewalk has isFlying false, so
                    // contact then does not hurt it.
                    if (pigeon.isFlying) {
                        pigeon.hitPigeon();
                    }
                }
            }
        }
    }
}
