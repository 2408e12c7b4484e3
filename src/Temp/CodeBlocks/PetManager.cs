/*
 * Tracks every live pet by its uint ID in one Hashtable, which Init must create before any other
 * call. CreatePet is the entry point. It filters by scene type, the hide setting and duplicate
 * IDs, builds a GameObject under the pool root, registers the Pet, and then initializes it from
 * its owning Player. The hide and remove methods call each Pet's Death and drop its entry.
 * CancelHideOther asks each player that has a model to show its pet again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetManager : UnitySingleton<PetManager>, IManager
{
	/// <summary>
	/// Maps boxed uint pet IDs to Pet components. Keys compare by value, so each ID holds at most
	/// one pet.
	/// </summary>
	private Hashtable pet;

	public bool Init()
	{
		this.pet = new Hashtable();
		return true;
	}

	public void HIdeAllPet()
	{
		this.RemoveAll();
	}

	public void HideOtherPet()
	{
		// IDs are copied out first because DelPet removes entries, and changing the Hashtable
		// while enumerating Values would throw.
		List<uint> list = new List<uint>();
		foreach (Pet pet in this.pet.Values)
		{
			if (!pet.isMainPlayerPet)
			{
				list.Add(pet.ID);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			this.DelPet(list[i]);
		}
		list = null;
	}

	public void CancelHideOther()
	{
		List<Player> allPlayer = UnitySingleton<PlayerManager>.Instance.GetAllPlayer();
		for (int i = 0; i < allPlayer.Count; i++)
		{
			if (allPlayer[i].HasModel)
			{
				allPlayer[i].ShowPet();
			}
		}
	}

	public Pet GetPetByID(uint petID)
	{
		// A missing ID is logged and returns null, so UpdatePet checks InPetList before calling
		// this.
		if (this.pet.ContainsKey(petID))
		{
			return (Pet)this.pet[petID];
		}
		Helper.LogError.Invoke("Not found this pet by id:" + petID);
		return null;
	}

	public void RemoveAll()
	{
		lock (this.pet)
		{
			foreach (Pet pet in this.pet.Values)
			{
				pet.Death();
			}
		}
		// Clear runs after the loop because removing entries during the enumeration would break
		// it.
		this.pet.Clear();
	}

	public void DelPet(uint pID)
	{
		if (this.pet.ContainsKey(pID))
		{
			((Pet)this.pet[pID]).Death();
		}
		// Hashtable.Remove does nothing for an absent key, so deleting an unknown ID only skips
		// Death.
		this.pet.Remove(pID);
	}

	public void AddPet(uint id, Pet p)
	{
		if (p == null)
		{
			Helper.LogError.Invoke("this monster is null");
			return;
		}
		// On a duplicate the first pet stays registered; the newcomer is only logged and is not
		// killed here.
		if (!this.pet.ContainsKey(id))
		{
			this.pet.Add(id, p);
		}
		else
		{
			Helper.LogWarning.Invoke("has been add this pet, id: " + p.ID);
		}
	}

	public bool InPetList(uint petID)
	{
		return this.pet.ContainsKey(petID);
	}

	public void UpdatePet(uint pID, Player player)
	{
		if (this.InPetList(pID))
		{
			this.GetPetByID(pID).UpdateInfo(player.petShowData);
		}
	}

	public void CreatePet(uint PetID, Player player)
	{
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
		{
			return;
		}
		// Other players' pets are skipped when the hide setting is on; the main player's pet
		// always passes this check.
		if ((LocalSetting.SysSetting.HideOtherPet && !player.IsMain) || this.InPetList(PetID))
		{
			return;
		}
		if (player.isMain && !((Component)player).gameObject.activeSelf)
		{
			return;
		}
		GameObject petObject = new GameObject();
		petObject.transform.parent = UnitySingleton<PoolManager>.Instance.RootObject;
		petObject.name = "Pet_" + PetID;
		petObject.layer = LayerMask.NameToLayer("Pet");
		Pet pet = petObject.AddComponent<Pet>();
		// The pet is registered before Init, so its ID is already taken. Init must precede
		// SetBaseInfo, which reads the owner's position. CreateModel comes last because it places
		// the model at the position SetBaseInfo chose.
		this.AddPet(PetID, pet);
		pet.Init(PetID, player);
		pet.SetBaseInfo(player.petShowData);
		pet.CreateModel();
		pet = null;
	}
}
