/*
 * Static helpers for coroutines and value mapping. Each IEnumerator advances once per frame
 * through yield return null when started as a Unity coroutine, to fade opacity or lights, turn an
 * object, or hold input off. Fades move progress by Time.deltaTime times damping, so they end
 * after about 1/damping seconds. AllowUserInput is the shared flag StopUserInputForTime clears and
 * sets again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameUtility : MonoBehaviourHelper {

	/// <summary>
	/// The do-while waits at least one frame even when animationTime is zero; if two run at once,
	/// the first to finish turns input back on.
	/// </summary>
	public static IEnumerator StopUserInputForTime(float animationTime) {
		float currTime = 0.0f;
		AllowUserInput = false;

		do {
			currTime += Time.deltaTime;
			yield return null;
		} while(animationTime > currTime);
		AllowUserInput = true;
	}

	public static IEnumerator LookAtInteraction(GameObject target, float damping, GameObject owner) {
		Vector3 lookPos = target.transform.position - owner.transform.position;
		// Zeroing y keeps the turn about the vertical axis only.
		lookPos.y = 0;
		float currTime = 0.0f;
		float endTime = 0.5f;
		var targetRotation = Quaternion.LookRotation(lookPos);

		// Runs a fixed 0.5 s whatever damping is; each frame closes a Time.deltaTime * damping
		// share of the remaining angle, so a low damping can stop short of the target.
		while (currTime < endTime) {
			currTime += Time.deltaTime;
			owner.transform.rotation = Quaternion.Slerp(owner.transform.rotation, targetRotation, Time.deltaTime * damping);
			yield return null;
		}
	}

	public static IEnumerator GraduallyDisappearOpacity(GameObject Object, float damping) {
		Material material = Object.GetComponent<Renderer> ().material;
		float progress = 0.0f;
		// Mathf.Lerp clamps t to 0..1, so the loop ends once progress reaches 1. With damping 2
		// that takes about 0.5 s.
		while (material.GetFloat("_Opacity") > 0.0f) {
			progress += Time.deltaTime * damping;
			material.SetFloat("_Opacity", Mathf.Lerp (1.0f, 0.0f, progress));
			yield return null;			
		} 
	}

	public static IEnumerator GraduallyDisappearOneLight(GameObject Object, float damping) {
		Light light = Object.GetComponent<Light> ();
		float progress = 0.0f;
		// The start intensity is kept so the lerp always runs from it; with damping 4 the light
		// reaches 0 after 0.25 s.
		float intensity = light.intensity;
		while (light.intensity > 0.0f) {
			progress += Time.deltaTime * damping;
			light.intensity = Mathf.Lerp (intensity, 0.0f, progress);
			yield return null;			
		} 
	}

	public static IEnumerator GraduallyDisappearOneLightInChildren(GameObject Object, float damping) {
		Light light = Object.GetComponentInChildren<Light> ();
		float progress = 0.0f;
		// Multiplies the current intensity by a factor falling from 1 to 0, so the light dims
		// faster than a straight line. It reaches 0 once progress reaches 1.
		while (light && light.intensity > 0.0f) {
			progress += Time.deltaTime * damping;
			light.intensity *= Mathf.Lerp (1.0f, 0.0f, progress);
			yield return null;			
		} 
	}

	public static IEnumerator GraduallyDisappearOneLightInChildrenNocheck(GameObject Object, float damping) {
		Light light = Object.GetComponentInChildren<Light> ();
		float progress = 0.0f;
		// Same fade as the method above, without checking that a child light exists.
		while (light.intensity > 0.0f) {
			progress += Time.deltaTime * damping;
			light.intensity *= Mathf.Lerp (1.0f, 0.0f, progress);
			yield return null;			
		} 
	}

	public static IEnumerator GraduallyAppearOneLightInChildren(GameObject Object, float damping, float intensity) {
		Light light = Object.GetComponentInChildren<Light> ();
		float progress = 0.0f;
		// Starts from 0 whatever the light had; the loop ends when progress reaches 1 and the lerp
		// returns intensity.
		light.intensity = 0.0f;
		while (light.intensity < intensity) {
			progress += Time.deltaTime * damping;
			light.intensity = Mathf.Lerp (0.0f, intensity, progress);
			yield return null;			
		} 
	}

	public static IEnumerator GraduallyAppearAllLightsInChildren(GameObject Object, float damping, float intensity) {
		Light[] lights = Object.GetComponentsInChildren<Light>();
		float progress = 0.0f;
		foreach(Light light in lights){
			light.intensity = 0.0f;
		}
		// All lights get the same value, so the first one alone shows how far the fade is.
		while (lights [0].intensity < intensity) {
			progress += Time.deltaTime * damping;
			float value = Mathf.Lerp (0.0f, intensity, progress);
			foreach(Light light in lights){
				light.intensity = value;
			}
			yield return null;			
		} 
	}

	public static float Remap(float value, float low1, float high1, float low2, float high2)
	{
		// Linear and unclamped: 5 in 0..10 maps to 100 + 100 * 5 / 10 = 150 in 100..200, and 15
		// gives 250. Equal low1 and high1 divide by zero.
		return low2 + (high2 - low2) * (value - low1) / (high1 - low1);
	}

	/// <summary>
	/// Starts false, so input stays off until a StopUserInputForTime call finishes.
	/// </summary>
	public static bool AllowUserInput = false;

}
