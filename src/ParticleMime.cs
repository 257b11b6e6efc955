/*
 * Sets this object's ParticleEmitter particles to mimicEmitter's each frame, so it mirrors the
 * other emitter.
 */
using UnityEngine;

public class ParticleMime : MonoBehaviour{
	public ParticleEmitter mimicEmitter;
		
	private ParticleEmitter myEmitter;	
			
	
	void Start () {
		myEmitter = particleEmitter;
		
	}
	 
		void Update () {
			myEmitter.particles = mimicEmitter.particles;	
		}
}
