/*
 * Handles an enemy vehicle's damage in a bumping fight. Collisions with tagged objects lower
 * enemyBar, sometimes lower playerBar, push the bodies upward and spawn sparks that are removed a
 * second later. When enemyBar reaches zero, Update starts a timed chain. After one second the car
 * is retagged destroyed, hides its map pointer, starts smoking and stops its wheels. Its tires get
 * rigidbodies and are destroyed one second after that.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class enemyHandling : MonoBehaviour {

    public Slider enemyBar,playerBar;
    public GameObject sparkPrefab;
    public GameObject InstantiateSpark;
    public GameObject mapPointer;
    public GameObject engineSmoke;
    public GameObject[] tire;
    public CarControllerMine playercar;
    public bool add;
    /// <summary>
    /// Update refills this every frame, and destroySpark reads it only after its wait, so it
    /// removes every spark-tagged object present then, including sparks from other collisions.
    /// </summary>
    GameObject[] sparking;
    public GameObject audioSource;
    bool wrecked;


    void Awake(){
		
	}
	void Start () {
        

    }
	
	// Update is called once per frame
	void Update () {
        sparking = GameObject.FindGameObjectsWithTag("spark");
        // Runs once when the bar empties: wrecked keeps the wreck coroutine from starting again.
        if (enemyBar.value <= 0 && !wrecked)
        {
            wrecked = true;
            audioSource.SetActive(true);
            enemyBar.gameObject.SetActive(false);
            add = true;
            StartCoroutine(destroyCar());
            StopCoroutine(destroyCar());
        }
      
	}

    /// <summary>
    /// When contact with the player ends, the player is pushed up with an impulse of 1500 and loses
    /// one point of playerBar.
    /// </summary>
    void OnCollisionExit(Collision colli)
    {
        if (colli.gameObject.tag == "Player")
        {
            colli.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 1500,ForceMode.Impulse);
            playerBar.value -= 1;
            
        }
    }
    void OnCollisionEnter(Collision coll)
    {
        Debug.Log(coll.gameObject);
        // The tag sets the exchange: a PFCollider hit costs the enemy 2 and the player 1, while
        // EFrontCOllider and enemy hits cost only the enemy 2, each with its own impulses.
        if(coll.gameObject.tag == "PFCollider")
        {
            coll.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 4000, ForceMode.Impulse);
            gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 1500, ForceMode.Impulse);
            Debug.Log("PlayerFrontCollider");
            playerBar.value -= 1;
            enemyBar.value -= 2;
            
            // The first contact point is where the spark appears.
            ContactPoint contact = coll.contacts[0];

            InstantiateSpark = Instantiate(sparkPrefab, contact.point, transform.rotation) as GameObject;
            StartCoroutine(destroySpark());
            
        }
        if(coll.gameObject.tag == "EFrontCOllider")
        {
            enemyBar.value -= 2;

            ContactPoint contact = coll.contacts[0];

            InstantiateSpark = Instantiate(sparkPrefab, contact.point, transform.rotation) as GameObject;
            coll.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 800, ForceMode.Impulse);
            gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 1000, ForceMode.Impulse);
            StartCoroutine(destroySpark());
        }
        if(coll.gameObject.tag == "enemy")
        {
            enemyBar.value -= 2;

            ContactPoint contact = coll.contacts[0];

            InstantiateSpark = Instantiate(sparkPrefab, contact.point, transform.rotation) as GameObject;
            coll.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 500, ForceMode.Impulse);
            gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 600, ForceMode.Impulse);
            StartCoroutine(destroySpark());
        }
    }

    IEnumerator  destroySpark()
    {
        yield return new WaitForSeconds(1);
        foreach (GameObject spark in sparking)
        {
            Destroy(spark);
        }
    }

    IEnumerator destroyCar()
    {
        yield return new WaitForSeconds(1);
        gameObject.tag = "destroyed";
        mapPointer.SetActive(false);
        engineSmoke.SetActive(true);
        playercar.wheelSpeed = 0;
        // This reads exactly four entries of playercar.tires, so that array needs at least four
        // elements.
        for (var i = 0; i < 4; i++)
        {
            playercar.tires[i].transform.Rotate(0, 0, 0);
        }
        if (add == true)
        {
            for (int i = 0; i <tire.Length; i++)
            {
                // A Rigidbody is added only where none exists, so a tire that already has one is
                // left as it is.
                if(tire[i].GetComponent<Rigidbody>() == null)
                {
                    tire[i].AddComponent<Rigidbody>();

                }
                add = false;
            }
        }
        
        StartCoroutine(destroyTires());
    }
    /// <summary>
    /// Every tire is destroyed one second of scaled time after destroyCar finishes.
    /// </summary>
    IEnumerator destroyTires()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < tire.Length; i++)
        {
            Destroy(tire[i]);
        }

    }
}
