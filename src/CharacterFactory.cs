/*
 * Builds characters by instantiating a stripped prefab, or a given component prefab, and placing
 * the next person model inside it as a child. Models come round-robin from personModels through
 * currentCharacterIndex. GetNextMesh also advances that index, so mixing the two calls skips
 * entries for each. Position-only overloads reuse the prefab's own rotation, and the generic
 * overloads return the component rather than its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterFactory : MonoBehaviour
{
    // meant to be a child of the stripped character
    [SerializeField]
    private GameObject strippedCharacter;

    // Each character will have its own mesh
    [SerializeField]
    private List<GameObject> personModels;

    // Similarly each character will have its own mesh
    [SerializeField]
    private List<Mesh> personMeshes;

    /// <summary>
    /// Shared round-robin cursor that wraps to 0 after personModels.Count entries.
    /// </summary>
    private int currentCharacterIndex = 0;

    public Mesh GetNextMesh()
    {
        Mesh ret = personMeshes[currentCharacterIndex];
        currentCharacterIndex = (currentCharacterIndex + 1) % personModels.Count;
        return ret;
    }

    /// <summary>
    /// Swaps the mesh on the first SkinnedMeshRenderer found in character or its children.
    /// </summary>
    public void SetNextMesh(GameObject character)
    {
        character.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = GetNextMesh();
    }

    public GameObject CreateNextCharacter(Transform parent)
    {
        return createModelInStrippedCharacter(Instantiate(strippedCharacter, parent));
    }

    public GameObject CreateNextCharacter(Transform parent, Vector3 position)
    {
        return CreateNextCharacter(parent, position, strippedCharacter.transform.rotation);
    }

    public GameObject CreateNextCharacter(Transform parent, Vector3 position, Quaternion rotation)
    {
        return createModelInStrippedCharacter(Instantiate(strippedCharacter, position, rotation, parent));
    }

    public T CreateNextCharacter<T>(T stripped, Transform parent) where T : MonoBehaviour
    {
        return createModelInStrippedCharacter(Instantiate(stripped, parent));
    }

    public T CreateNextCharacter<T>(T stripped, Transform parent, Vector3 position) where T : MonoBehaviour
    {
        return CreateNextCharacter(stripped, parent, position, stripped.transform.rotation);
    }

    public T CreateNextCharacter<T>(T stripped, Transform parent, Vector3 position, Quaternion rotation) where T : MonoBehaviour
    {
        return createModelInStrippedCharacter(Instantiate(stripped, position, rotation, parent));
    }



    private GameObject nextCharacterModel()
    {
        GameObject ret = personModels[currentCharacterIndex];
        // With three models, index 2 yields model 2 and wraps the cursor back to 0.
        currentCharacterIndex = (currentCharacterIndex + 1) % personModels.Count;
        return ret;
    }

    private GameObject createStripped()
    {
        return Instantiate(strippedCharacter);
    }

    /// <summary>
    /// The parameter shadows the strippedCharacter field, so the model goes into the new instance
    /// and not into the prefab. The model's skinned renderer is re-rooted to the instance's first
    /// child, and the instance, not the model, is returned.
    /// </summary>
    private GameObject createModelInStrippedCharacter(GameObject strippedCharacter)
    {
        var result = Instantiate(nextCharacterModel(), strippedCharacter.transform);
        // adjust the renderer's root bone
        result.GetComponentInChildren<SkinnedMeshRenderer>().rootBone = strippedCharacter.transform.GetChild(0);
        return strippedCharacter;
    }

    private T createModelInStrippedCharacter<T>(T strippedCharacter) where T : MonoBehaviour
    {
        var result = Instantiate(nextCharacterModel(), strippedCharacter.transform);
        // adjust the renderer's root bone
        result.GetComponentInChildren<SkinnedMeshRenderer>().rootBone = strippedCharacter.transform.GetChild(0);
        return strippedCharacter;
    }
}
