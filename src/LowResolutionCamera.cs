/*
 * Makes the attached camera render into a small texture with point filtering. A second, child
 * camera draws no scene objects and blits that texture to its own target with an unlit transparent
 * material, so the image is scaled up without smoothing. init must run before
 * createWorldBitCamera, because the blit needs the texture and the material.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.Rendering;


/// <summary>
/// 低解像度カメラ.<br/>
/// レトロRPG風のデバイス解像度に左右されないカメラ<br/>
/// 
/// インスタンスはスクリプトからは生成しない.
/// シーンのカメラにこのスクリプトをアタッチすると勝手に生成される。
/// </summary>
public class LowResolutionCamera : MonoBehaviour {

	RenderTexture renderTexture;
	Material material;

	GameObject worldBitCameraObject;
	Camera  worldBitCamera;

	Camera originalCamera;


	/// <summary>
	/// レンダーテクスチャなどを初期化する.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public void init(int width, int height) {
		//====================================
		// なにやら色々設定
		//====================================
		renderTexture = new RenderTexture(width, height, 24, RenderTextureFormat.BGRA32);
		renderTexture.useMipMap = false;
		renderTexture.filterMode = FilterMode.Point;
		renderTexture.SetGlobalShaderProperty("Unlit/Transparent Cutout");
		originalCamera  = GetComponent<Camera>();
		// From here this camera draws only into the texture, and the screen shows it only through
		// the blit.
		originalCamera.targetTexture = renderTexture;
		
		if (material == null) {
			material = new Material(Shader.Find("Unlit/Transparent"));
		}
	}

	public void createWorldBitCamera() {
		if (worldBitCameraObject != null) {
			// すでに生成されていた場合は一度削除する
			Destroy (worldBitCameraObject);
			worldBitCameraObject = null;
			worldBitCamera = null;
		}
		worldBitCameraObject = new GameObject("worldBitCamera");

		worldBitCamera = worldBitCameraObject.AddComponent<Camera>();
		worldBitCamera.cullingMask = 0;
		worldBitCamera.transform.parent = this.transform;
		worldBitCamera.clearFlags  = CameraClearFlags.Depth;
		// Depth -2 makes this camera render before cameras with a higher depth. With cullingMask 0
		// it draws no objects, only the blit.
		worldBitCamera.depth = -2;

		CommandBuffer buffer = new CommandBuffer();
		buffer.name = "ClearRenderTarget";

		worldBitCamera.RemoveAllCommandBuffers();

		CommandBuffer blit = new CommandBuffer();
		blit.name = "Blit";
		blit.Blit(renderTexture, BuiltinRenderTextureType.CameraTarget, material);
		worldBitCamera.AddCommandBuffer(CameraEvent.BeforeImageEffects, blit);
	}

	void OnPreRender() {
	}
	
}
