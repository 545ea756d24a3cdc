/*
 * Fog fader for particle systems, plus static helpers that recolour particles already alive. Start
 * records startColor as baseColor. Fog updates change startColor for newly emitted particles and,
 * when updateColorImmediately is set, also rewrite the live particles' RGB while keeping their
 * alpha.
 */
using UnityEngine;

[System.Serializable]
public class LPFogParticleSystemFader : LPFogDistanceFader
{
	public LPFogParticleSystemFader() {}
	protected override void WillStart() {
		if (particleSystem == null) {
			Debug.LogWarning((("Disabling, couldn't find particle system on " + gameObject.name)), this);
			enabled = false;
		}
		else {
			baseColor = particleSystem.startColor;
			if (fogParameters.setColorOnStart) {
				var fogColor = FogColorForCurrentDistance();
				particleSystem.startColor = fogColor;
				SetAllParticlesToColorRGB(particleSystem, fogColor, true);
			}
		}
	}
	protected override void UpdateToFogColor(Color fogColor) {
		if (particleSystem == null) {
			return;
		}
		particleSystem.startColor = fogColor;
		if (fogParameters.updateColorImmediately) {
			SetAllParticlesToColorRGB(particleSystem, fogColor, false);
		}
	}
	/// <summary>
	/// Copies the live particles out and replaces their RGB with col. With blendTheAlpha, col's
	/// alpha is multiplied by each particle's alpha, e.g. col.a 0.5 on a particle with alpha 0.8
	/// gives 0.4; otherwise the particle keeps its own alpha.
	/// </summary>
	public static void SetAllParticlesToColorRGB(ParticleSystem particleSys, Color col, bool blendTheAlpha) {
		var particles = new ParticleSystem.Particle[particleSys.particleCount];
		var length = particleSys.GetParticles(particles);
		for (int i = 0; i < particles.Length; i++) {
			var colTemp = col;
			if (blendTheAlpha) {
				colTemp.a = colTemp.a * ((Color)particles[i].color).a;
			}
			else {
				colTemp.a = ((Color)particles[i].color).a;
			}
			particles[i].color = colTemp;
		}
		particleSys.SetParticles(particles, length);
	}
	public static void ColorizeAllParticlesToFogColor(ParticleSystem particleSys) {
		var color = LPFogRenderSettings.SharedInstance().fogColor;
		SetAllParticlesToColorRGB(particleSys, color, true);
		// Keeps the system's own start alpha, so only the fog RGB changes for particles spawned
		// later.
		particleSys.startColor = new UnityEngine.Color(color.r, color.g, color.b, particleSys.startColor.a);
	}
	public static void ColorizeAllParticlesToColor(ParticleSystem particleSys, Color color) {
		var particles = new ParticleSystem.Particle[particleSys.particleCount];
		var length = particleSys.GetParticles(particles);
		for (int i = 0; i < particles.Length; i++) {
			particles[i].color = color;
		}
		particleSys.SetParticles(particles, length);
		particleSys.startColor = color;
	}
}
