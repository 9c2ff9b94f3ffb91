/*
 * Serializable save record holding scene and progress IDs, plus boy, girl and camera positions as
 * separate x, y, z floats.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameCacheData {
	public int SceneID;
	public int ProgressID;
	public float BoyPosX;
	public float BoyPosY;
	public float BoyPosZ;
	public float CameraPositionX;
	public float CameraPositionY;
	public float CameraPositionZ;
	public float GirlPosX;
	public float GirlPosY;
	public float GirlPosZ;
}
