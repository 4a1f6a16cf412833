/*
 * Declares shared option enums for baking meshes and texture atlases, plus a delegate for
 * reporting progress with a message and a number.
 */
using UnityEngine;
using DigitalOpus.MB.Core;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace DigitalOpus.MB.Core
{
	public delegate void ProgressUpdateDelegate(string msg, float progress);

	public enum MB_OutputOptions
	{
		bakeIntoPrefab,
		bakeMeshsInPlace,
		bakeTextureAtlasesOnly,
		bakeIntoSceneObject
	}

	public enum MB_ObjsToCombineTypes
	{
		prefabOnly,
		sceneObjOnly,
		dontCare
	}

	public enum MB_RenderType
	{
		meshRenderer,
		skinnedMeshRenderer
	}

	/// <summary>
	/// Members are ordered differently from MB_OutputOptions, so their integer values differ:
	/// bakeIntoSceneObject is 0 here but 3 there, and a plain cast between the enums changes
	/// meaning.
	/// </summary>
	public enum MB2_OutputOptions
	{
		bakeIntoSceneObject,
		bakeMeshAssetsInPlace,
		bakeIntoPrefab,
	}

	public enum MB2_ValidationLevel
	{
		none,
		quick,
		robust
	}

	public enum MB2_PackingAlgorithmEnum
	{
		UnitysPackTextures,
		MeshBakerTexturePacker
	}
}
