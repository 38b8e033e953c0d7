/*
 * Serves pet prefabs by name: the first GetPet call loads every asset under Resources/Pets once
 * and indexes their ABasePet components by petName.
 */
using Syrivel.Utils;
using System.Collections.Generic;
using UnityEngine;

/**
 * 宠物资源管理类
 * 
 * */
public class PetResourceManager : MonoBehaviour
{
    private static Dictionary<string, ABasePet> _loadedPets = new Dictionary<string, ABasePet>();

    private static bool _loadedAll;

    private static void LoadAllPets()
    {
        Object[] pets = Resources.LoadAll("Pets");

        foreach (GameObject petObj in pets)
        {
            ABasePet petResource = petObj.GetComponent<ABasePet>();

            // Prefabs without the component are skipped, and for a repeated petName the first one
            // loaded is kept.
            if(petResource != null && !_loadedPets.ContainsKey(petResource.petName))
            {
                _loadedPets.Add(petResource.petName, petResource);
            }
        }
    }

    public static ABasePet GetPet(string petName)
    {
        if (petName == null) return null;

        if(!_loadedAll)
        {
            // The flag is set before loading, so later calls never reload.
            _loadedAll = true;
            LoadAllPets();
        }

        if(_loadedPets.ContainsKey(petName))
        {
            return _loadedPets[petName];
        }

        return null;
    }
}
