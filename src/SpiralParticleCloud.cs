/*
 * Builds the same kind of trail cloud as the spinning version, but every particle circles in the
 * XY plane and also moves along z, bouncing between 0 and spiralLength, so the trails form
 * spirals. Start creates amount particles, each with a random radius, rate, colour, starting depth
 * and depth speed. It emits amount times trailLength particles once. Each updateInterval it then
 * advances every trail and writes its stored positions into consecutive emitter particles, with
 * alpha rising toward the newest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiralParticleCloud : MonoBehaviour {

	public int amount = 20 ;
	public int trailLength = 20 ;
	public float updateInterval = 0.0166f ;  // 60 fps
	public Range radius ;
	public Range radiansPerSecondOfRotation ;
	public bool fullTrailAtStart ;
	public Gradient color ;
	public Range spiralSpeed ;
	public float spiralLength = 1 ;
	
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
		private float depth ;
		private float depthSpeed ;
		private float maxDepth ;
		
		public Color color ;
		public ArrayList data ;
		
		public SpinningParticle( float radius, float radiansPerSecond, int trailLength, Color color, float depth, float depthSpeed, float maxDepth ) {
			rotation = Quaternion.identity ;
			data = new ArrayList( trailLength ) ;
			theta = Random.Range( 0, Mathf.PI * 2 ) ;
			
			this.color = color ;
			this.radiansPerSecond = radiansPerSecond ;
			this.trailLength = trailLength ;
			this.radius = radius ;
			
			this.depth = depth ;
			// By chance, about half the particles start moving toward negative z.
			this.depthSpeed = depthSpeed * ( Random.value < 0.5f ? 1 : -1 ) ;
			this.maxDepth = maxDepth ;
		}
		
		public void Update( float delta ) {
			theta = Mathf.Repeat( theta + delta * radiansPerSecond, Mathf.PI * 2 ) ;
			
			depth += delta * depthSpeed ;
			// Past either bound the depth is clamped and its direction reversed. For example,
			// maxDepth 1, depth 0.98 and a step of 0.05 give 1.03, which is clamped to 1 and then
			// heads back down.
			if( depth > maxDepth ) {
				depthSpeed *= -1 ;
				depth = maxDepth ;
			}
			if( depth < 0 ) {
				depthSpeed *= -1 ;
				depth = 0 ;
			}
			
			Vector3 position ;
			Vector3 velocity ;
			
			
			position = new Vector3( Mathf.Cos( theta ) * radius, Mathf.Sin( theta ) * radius, depth ) ;
			// rotation is identity here, so this leaves the position unchanged.
			position = rotation * position ;
			
			
			// Velocity comes from the two earlier stored positions, per step, and is zero until
			// two exist.
			if( data.Count > 1 ) {
				velocity = ( (Data)data[data.Count-1] ).position - ( (Data)data[data.Count-2] ).position ;
			}
			else {
				velocity = Vector3.zero ;
			}
			
			data.Add( new Data( position, velocity) )	;
			
			if( data.Count > trailLength ) {
				data.RemoveAt( 0 ) ;
			}
			
		}
	}
	
	IEnumerator Start() {
		particles = new SpinningParticle[amount] ;
		for( int i = 0; i < amount; i++ ) {
			// Starting depth is picked between 0.01 and spiralLength, which is also the upper
			// bound of the bounce.
			particles[i] = new SpinningParticle( radius.random, radiansPerSecondOfRotation.random, trailLength, color.random, Random.Range(0.01f, spiralLength), spiralSpeed.random, spiralLength ) ;
		}
		
		if( fullTrailAtStart ) {
			// As in the spinning cloud, the warm-up fills each trail to trailLength on the first
			// frame.
			for( int i = 0; i < trailLength - 1; i++ ) {
				for( int j = 0; j < particles.Length; j++ ) {
					particles[j].Update( updateInterval ) ;
				}
			}
		}
		
		
		particleEmitter.Emit( amount * trailLength ) ;
		Particle[] emitterParticles = particleEmitter.particles ;
		
		while( true ) {
			// index walks through the emitted particles in trail order, one per stored entry.
			int index = 0 ;
			for( int i = 0; i < this.particles.Length; i++ ) {
				SpinningParticle particle = this.particles[i] ;
				particle.Update( updateInterval ) ;
				
				for( int j = 0; j < particle.data.Count; j++ ) {
					emitterParticles[index].position = ( (SpinningParticle.Data)particle.data[j] ).position ;
					emitterParticles[index].velocity = ( (SpinningParticle.Data)particle.data[j] ).velocity ;
					emitterParticles[index].energy = 1 ;
					emitterParticles[index++].color = new Color( particle.color.r, particle.color.g, particle.color.b, j / (float)particle.data.Count ) ;
				}
			}
			
			particleEmitter.particles = emitterParticles ;
			yield return new WaitForSeconds( updateInterval ) ;
		}
	}
	
	
}
