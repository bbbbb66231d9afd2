/*
 * Runs a spawned ragdoll through its short life. It registers with the manager found by tag, shows
 * a hurt particle burst at a bone for 0.2 seconds, and fades the mesh colour. 1.25 seconds before
 * killAt it spawns a death emitter at every bone, and at killAt it destroys itself. OnDestroy
 * unregisters it, removes the hurt emitter and leaves ashes when lifeTime is zero.
 */
using UnityEngine;

public class RagdollScript : MonoBehaviour {
  public bool ignoreShaderReset;

  public Vector3 headForce;
  public Vector3 headTorque;
  public GameObject hurtEmitter;
  public GameObject deathEmit;
  public float lifeTime = 1.0f;
  
  GameObject m_hurtEmitter;
  public Rigidbody torso;
  public bool useTorso = true;

  public AudioClip deathSound;
  public SkinnedMeshRenderer ragdollmesh;

  public GameObject ashes;

  public float overridenLifetime;
  public bool player;

  public bool overrideLifetime = false;

  GameObject manager;

  float hitTime = 0.001f;

  // Use this for initialization
  void Start () {
    manager = GameObject.FindGameObjectWithTag("GameManager");
    if (manager) {
      manager.GetComponent<RagdollManager>().Register(this);
    }

    if (hurtEmitter) {
      m_hurtEmitter = (GameObject)GameObject.Instantiate(hurtEmitter);
    }
    
    // The hurt emitter follows the body only during this first 0.2 seconds.
    emitUntil = Time.time + 0.2f;

    if (audio && audio.enabled) {
      // Pitch falls between 0.5 and 1.5, so repeated deaths sound different.
      audio.pitch = Random.value + 0.5f;
      audio.PlayOneShot(deathSound);
    }
    
    if (overrideLifetime) {
      lifeTime = overridenLifetime;
    }

    killAt = Time.time + lifeTime;
    // A material without a _Color property has no alpha to read, so full opacity is assumed.
    if (ragdollmesh.renderer.material.HasProperty("_Color")) {
      startAlpha = ragdollmesh.renderer.material.color.a;
    } else {
      startAlpha = 1.0f;
    }

    startTime = Time.time;
  }

  float killAt;
  float emitUntil;
  bool emitted = false;

  float startAlpha;
  float startTime;

  // Update is called once per frame
  void Update () {
    // Repeated every frame so a runtime change to overridenLifetime alters the fade divisor.
    // killAt stays as set in Start.
    if (overrideLifetime) {
      lifeTime = overridenLifetime;
    }

    if (m_hurtEmitter) {
      if (Time.time > emitUntil) {
	m_hurtEmitter.particleEmitter.emit = false;
      } else {
	Transform headTransform = transform.Find("RagdollPrefab/Armann_SKEL_group/origin/root/spine01/spine02");
	m_hurtEmitter.transform.position = headTransform.position;
	m_hurtEmitter.transform.rotation = transform.rotation;
	m_hurtEmitter.particleEmitter.emit = true;
      }
    }

    if (player && Time.time - startTime > 0.1f) {
      // Player ragdolls vanish almost at once. After 0.1 seconds, alpha drops by 30 per second:
      // 0.03 seconds later it is 0.1, and colliders are removed once it goes below that.
      float alpha = Mathf.Max(1 - (Time.time - startTime - 0.1f) * 30.0f, 0);
      if (alpha < 0.1f) {
	foreach (Collider c in GetComponentsInChildren<Collider>()) {
	  Destroy (c);
	}
      }
      ragdollmesh.renderer.material.color = new Color(1, 1, 1, alpha * startAlpha);
    } else {
      // This is the fraction of lifetime left. With lifeTime 1 and 0.25 seconds remaining, alpha
      // is 0.25 and litAmount is 0.5, so the mesh darkens before it becomes transparent.
      float alpha = Mathf.Min (((killAt - Time.time) / lifeTime), 1);
      float litAmount = Mathf.Min (alpha * 2.0f, 1);
      ragdollmesh.renderer.material.color = new Color(alpha, alpha, alpha, litAmount * startAlpha);
    }

    // Runs once. If lifeTime is under 1.25, it runs on the first Update.
    if (!emitted && Time.time > killAt - 1.25f) {
      emitted = true;
      
      // The death emitters are parented to a temporary object at the average bone position and are
      // destroyed with it after 2 seconds.
      GameObject center = new GameObject();
      Vector3 sum = Vector3.zero;
      foreach (Transform t in ragdollmesh.bones) {
	sum += t.position;
      }

      center.transform.position = sum / ragdollmesh.bones.Length;

      foreach (Transform t in ragdollmesh.bones) {
	GameObject emitter = (GameObject)Instantiate(deathEmit, t.position, Quaternion.identity);
        if (useTorso) {
	  emitter.particleEmitter.worldVelocity += torso.velocity;   
        }
	emitter.transform.parent = center.transform;
      }

      Destroy(center, 2);
    }

    if (Time.time > killAt) {
      Destroy(this.gameObject);
    }
  }

  void OnDestroy() {
    if (manager && manager.GetComponent<RagdollManager>()) {
      manager.GetComponent<RagdollManager>().Remove(this);
    }

    if (m_hurtEmitter) {
      Destroy(m_hurtEmitter);
    }

    // A zero lifeTime leaves behind an ash object for 5 seconds.
    if (lifeTime == 0) {
      GameObject ash = (GameObject)GameObject.Instantiate(ashes, transform.position, Quaternion.identity);
      Destroy(ash, 5);
    }
  }
}
