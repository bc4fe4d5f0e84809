using UnityEngine;

/// <summary>
/// Removes its own object once the particle system has no live particles left.
/// </summary>
public class ParticleDead : MonoBehaviour {
	
	private ParticleSystem ps;
	// Use this for initialization
	void Start () {
		
		ps = GetComponent<ParticleSystem>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (ps != null) {
			
			if (!ps.IsAlive()) {
				
				Destroy(this.gameObject);
				
			}
			
		}
		
	}
}
