/*
 * Drives a particle emitter as a cloud of trails. Each SpinningParticle circles the origin in its
 * own random plane and keeps its last trailLength positions. Start builds amount of them and emits
 * amount times trailLength particles once. Every updateInterval it then steps each trail and
 * copies its entries into consecutive emitter particles, with the oldest the faintest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinningParticleCloud : MonoBehaviour {

	public int amount = 20 ;
	public int trailLength = 20 ;
	public float updateInterval = 0.0166f ;  // 60 fps
	public Range radius ;
	public Range radiansPerSecondOfRotation ;
	public bool fullTrailAtStart ;
	public Gradient color ;
	
	private SpinningParticle[] particles ;
	
	public class SpinningParticle {
	
		public struct Data {
			public Vector3 position ;
			public Vector3 velocity ;
			public Data( Vector3 position, Vector3 velocity ) {
				this.position = position ;
				this.velocity = velocity ;
			}
		}
		
		private Quaternion rotation ;
		private float theta ;
		private float radiansPerSecond ;
		private float radius ;
		private int trailLength ;
		
		public Color color ;
		public ArrayList data ;
		
		public SpinningParticle( float radius, float radiansPerSecond, int trailLength, Color color ) {
			// A random rotation tilts the XY circle into a different random plane for each
			// particle.
			rotation = Random.rotation ;
			data = new ArrayList( trailLength ) ;
			theta = Random.Range( 0, Mathf.PI * 2 ) ;
			
			this.color = color ;
			this.radiansPerSecond = radiansPerSecond ;
			this.trailLength = trailLength ;
			this.radius = radius ;
		}
		
		public void Update( float delta ) {
			// Repeat keeps theta within 0 to 2π. At π radians per second and 0.0166 s, it advances
			// about 0.052 per step.
			theta = Mathf.Repeat( theta + delta * radiansPerSecond, Mathf.PI * 2 ) ;
			
			Vector3 position ;
			Vector3 velocity ;
			
			position = new Vector3( Mathf.Cos( theta ) * radius, Mathf.Sin( theta ) * radius, 0 ) ;
			position = rotation * position ;
			
			
			// Velocity is the step between the two positions stored before this one. It is
			// measured per update rather than per second, and is zero for the first two entries.
			if( data.Count > 1 ) {
				velocity = ( (Data)data[data.Count-1] ).position - ( (Data)data[data.Count-2] ).position ;
			}
			else {
				velocity = Vector3.zero ;
			}
			
			data.Add( new Data( position, velocity) )	;
			
			// The list holds at most trailLength entries, dropping the oldest first.
			if( data.Count > trailLength ) {
				data.RemoveAt( 0 ) ;
			}
			
		}
	}
	
	IEnumerator Start() {
		particles = new SpinningParticle[amount] ;
		for( int i = 0; i < amount; i++ ) {
			particles[i] = new SpinningParticle( radius.random, radiansPerSecondOfRotation.random, trailLength, color.random ) ;
		}
		
		if( fullTrailAtStart ) {
			// trailLength-1 warm-up steps, plus the first loop step, fill each trail completely on
			// the first update.
			for( int i = 0; i < trailLength - 1; i++ ) {
				for( int j = 0; j < particles.Length; j++ ) {
					particles[j].Update( updateInterval ) ;
				}
			}
		}
		
		
		particleEmitter.Emit( amount * trailLength ) ;
		Particle[] emitterParticles = particleEmitter.particles ;
		
		while( true ) {
			int index = 0 ;
			for( int i = 0; i < this.particles.Length; i++ ) {
				SpinningParticle particle = this.particles[i] ;
				particle.Update( updateInterval ) ;
				
				for( int j = 0; j < particle.data.Count; j++ ) {
					emitterParticles[index].position = ( (SpinningParticle.Data)particle.data[j] ).position ;
					emitterParticles[index].velocity = ( (SpinningParticle.Data)particle.data[j] ).velocity ;
					emitterParticles[index].energy = 1 ;
					// Alpha rises in age order; with 20 entries it runs 0, 0.05 and so on up to
					// 0.95 for the newest.
					emitterParticles[index++].color = new Color( particle.color.r, particle.color.g, particle.color.b, j / (float)particle.data.Count ) ;
				}
			}
			
			particleEmitter.particles = emitterParticles ;
			yield return new WaitForSeconds( updateInterval ) ;
		}
	}
	
	
}
