// Stand-in for UnityEngine's particle types (ParticleSystem and the legacy emitter, animator and renderer): keep their settings and the particles emitted or set; no simulation.
using System.Collections.Generic;

namespace UnityEngine {

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public Vector3 velocity;
			public float size;
			public float lifetime;
			public Color color;
		}

		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float startRotation;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		List<Particle> particles = new List<Particle>();

		public int particleCount { get { return particles.Count; } }

		public void Play(bool withChildren) {
			if (withChildren) {
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
					p.isPlaying = true;
				}
			}
			isPlaying = true;
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) {
			Particle p = new Particle();
			p.position = position;
			p.velocity = velocity;
			p.size = size;
			p.lifetime = lifetime;
			p.color = color;
			particles.Add(p);
		}

		// Replaces the live particles with the first size entries of the array.
		public void SetParticles(Particle[] particles, int size) {
			this.particles.Clear();
			for (int i = 0; i < size && i < particles.Length; i++) {
				this.particles.Add(particles[i]);
			}
		}

		// Copies the live particles into the array and returns how many were copied.
		public int GetParticles(Particle[] particles) {
			int n = 0;
			for (; n < particles.Length && n < this.particles.Count; n++) {
				particles[n] = this.particles[n];
			}
			return n;
		}
	}

	public class ParticleEmitter : Component {
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
	}

	public class ParticleAnimator : Component {
		public float damping = 1f;
	}

	public class ParticleRenderer : Renderer {
	}
}
