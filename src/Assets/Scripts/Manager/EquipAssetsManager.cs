/*
 * Downloads player body data in the background and assembles skinned character models from
 * equipment data. Init starts InitSetting, which reads a list of part-set names, then for each set
 * fills the shared dictionaries of meshes, mesh-to-material names and per-part bone lists, loads
 * that set's base body prefab, and finally downloads every referenced material before setting
 * LoadingOver. Generate and ChangeEquip then call CreatBaseCharacter to map body slots to parts in
 * curEquipIndex, and SetModelInfo to merge those parts' meshes onto the root's SkinnedMeshRenderer
 * with bones found by name. SetModelInfo ends by starting the SetWeapon coroutine, which attaches
 * the weapon and, optionally, effects. Generate reads characterBaseObjs, which only InitSetting
 * fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装备资源管理类
/// </summary>
public class EquipAssetsManager : UnitySingleton<EquipAssetsManager>, IManager
{
    /// <summary>
    /// 单个角色资源管理的Dictionary 集合， Key为部位ID，value为角色部位对应信息集合
    /// </summary>
    private Dictionary<string, CharacterElement> _Elements;

    /// <summary>
    /// 保存单个角色资源的备档，用作在切换装备时进行装备比对。若装备信息改变，重新赋贴图材质等，否则，只更新装备的贴图材质等
    /// </summary>
    private Dictionary<int, CharacterElement> curEquipIndex;

    /// <summary>
    /// 当前角色性别 1男 2女
    /// </summary>
    private byte curSex;

    /// <summary>
    /// 保存着当前贴图材质，进行比对使用。相同不用赋值，不同重新赋值
    /// </summary>
    private List<string> curMats = new List<string>();

    //是否加载完毕
    public bool LoadingOver = false;

    /// <summary>
    /// Materials keyed by material name. They are filled at the end of InitSetting, and on demand
    /// by SetWeapon when a weapon's material has not been cached yet.
    /// </summary>
    private Dictionary<string, Material> mMaterials = new Dictionary<string, Material>();

    /// <summary>
    /// Maps a part key (set name, "_" and the first field of a mats entry) to its material name.
    /// GetMatName reads it with each element's meshName.
    /// </summary>
    private Dictionary<string, string> matsName = new Dictionary<string, string>();

    /// <summary>
    /// Distinct material names collected from every set's mats list. InitSetting downloads each of
    /// them only after all sets have been read.
    /// </summary>
    private List<string> character_mats = new List<string>();

    /// <summary>
    /// Meshes keyed by set name, "_" and the lower-cased mesh name. For example, mesh "Head_LV10"
    /// in set "male" is stored as "male_head_lv10". SetModelInfo looks meshes up here by each
    /// element's meshName.
    /// </summary>
    private Dictionary<string, Mesh> mMeshs = new Dictionary<string, Mesh>();

    /// <summary>
    /// 玩家的本体（完全体， 男性本体 和 女性本体）
    /// </summary>
    private Dictionary<string, Object> characterBaseObjs = new Dictionary<string, Object>();

    /// <summary>
    /// 用来存储全部核心部件涉及的剪影数据的Dictionary
    /// </summary>
    private static Dictionary<string, int> jz = null;

    /// <summary>
    /// Returns null and logs when the name is unknown, so callers get a null entry instead of an
    /// exception.
    /// </summary>
    public Material GetMaterial(string name)
    {
        if (!mMaterials.ContainsKey(name))
        {
            Helper.LogError("not found Material " + name);
            return null;
        }
        return mMaterials[name];
    }
    /// <summary>
    /// 通过材质名得指定材质
    /// </summary>
    /// <param name="names">材质名</param>
    public List<Material> GetMaterials(List<string> names)
    {
        // Produces one entry per name, in order, including repeats and nulls for unknown names.
        // The result therefore lines up index by index with the submeshes built from the same name
        // list.
        List<Material> rnt = new List<Material>(2);
        for (int i = 0; i < names.Count; i++)
        {
            rnt.Add(GetMaterial(names[i]));
        }
        return rnt;
    }
    /// <summary>
    /// 只要一个材质，通过材质名得指定材质
    /// </summary>
    /// <param name="names">材质名</param>
    public Material[] GetMaterials(string names)
    {
        // Wraps the single lookup in a one-element array so it can be assigned directly to
        // renderer materials.
        Material[] tempMat = new Material[]
        { 
            GetMaterial(names)
        };
        return tempMat;
    }


    public Mesh GetMesh(string name)
    {
        // Uses the same lookup pattern as GetMaterial: it logs and returns null for an unknown
        // key.
        if (!mMeshs.ContainsKey(name))
        {
            Helper.LogError("not found Mesh " + name);
            return null;
        }
        return mMeshs[name];
    }

    public string GetMatName(string name)
    {
        // Unknown keys are logged and give string.Empty instead of throwing.
        if (matsName.ContainsKey(name))
        {
            return matsName[name];
        }
        else
        {
            Helper.LogError("not found Mat " + name);
            return string.Empty;
        }
    }

    public CombineInstance GetCombineMesh(string name, int index)
    {
        // On a missing mesh, it returns a default CombineInstance with no mesh, and the caller
        // still adds it to its combine list.
        CombineInstance rnt = new CombineInstance();
        if (!mMeshs.ContainsKey(name))
        {
            Helper.LogError("not found Mesh " + name);
            return rnt;
        }
        // Only the mesh and submesh index are filled in; the transform stays default. SetModelInfo
        // combines with useMatrices false, so that matrix is not used there.
        rnt.mesh = mMeshs[name];
        rnt.subMeshIndex = index;
        return rnt;
    }

    /// <summary>
    /// 登陆出现角色模型上时使用的方法
    /// 更换角色时使用的方法
    /// 
    /// 从单个角色中得到针对不同性别部件的信息
    /// </summary>
    private CharacterElement GetElement(string str)
    {
        // Looks up an element by key, such as "male_head_lv10". An unknown key logs and yields
        // null, which callers store in curEquipIndex and SetModelInfo later skips.
        if (_Elements.ContainsKey(str))
        {
            return _Elements[str];
        }
        Helper.LogError("Not found this equip: " + str);
        return null;
    }

    /// <summary>
    /// Fills curEquipIndex with one element per body slot: key 1 head, 2 clavicle, 3 shoulder/body,
    /// 4 hand and 6 leg. The keys match the CharEuipID indexes the IDs are read from. It also sets
    /// curSex, which SetWeapon and TestMesh read later.
    /// </summary>
    private void CreatBaseCharacter(string modelName, Equipment equip, PlayerDisplay pd)
    {
        // Any modelName other than "male" or "female" leaves curSex at its value from the previous
        // call.
        switch (modelName)  //男女角色获取各自装备
        {
            case "male":
                curSex = 1;
                break;
            case "female":
                curSex = 2;
                break;
        }
        // Reuses one dictionary across calls. Clearing it removes the previous equipment's parts,
        // so a slot not assigned this time is not rendered.
        if (curEquipIndex == null)
        {
            curEquipIndex = new Dictionary<int, CharacterElement>();
        }
        else
        {
            curEquipIndex.Clear();
        }
        if (equip == null)  //如果没有机型装备数据，则全部设置为默认
        {
            SetNullEquip();
            return;
        }
        // Slot indexes in CharEuipID: 1 head, 2 clavicle, 3 shoulder, 4 hand, 6 leg. Index 13 is
        // checked for fashion below, and index 10 holds the weapon read by SetWeapon.
        int headID = equip.CharEuipID[1];        //头部
        int shoulderID = equip.CharEuipID[3];        //肩部
        int clavicleID = equip.CharEuipID[2];
        int handID = equip.CharEuipID[4];       //手部
        int legID = equip.CharEuipID[6];        //腿部

        // Non-positive IDs fall back to fixed default item IDs. The clavicle has no default and is
        // left out of curEquipIndex when its ID is not positive.
        if (headID <= 0) headID = 21000;
        if (shoulderID <= 0) shoulderID = 23000;
        if (handID <= 0) handID = 24000;
        if (legID <= 0) legID = 26000;

        //是否有时装
        if (equip.CharEuipID[13] == 0 || equip.CharQuipLevel[13] == -1)  //如果没有时装
        {
            // In this branch, the head element comes from the display's Head value through Helper,
            // not from headID.
            string headStr = MySingleton<Helper>.Instance.GetHeadModel(pd.Head);                                                                  //此代码下的matname备用
            curEquipIndex[1] = GetElement(headStr);
            // Each armour item ID becomes a sex-specific model ID, then a model name, and that
            // name is the element key.
            curEquipIndex[3] = GetElement(DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(shoulderID, curSex)));    //肩甲
            if (clavicleID > 0)
            {
                curEquipIndex[2] = GetElement(DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(clavicleID, curSex)));  //锁骨
            }
            curEquipIndex[4] = GetElement(DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(handID, curSex)));        //护手
            curEquipIndex[6] = GetElement(DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(legID, curSex)));         //护脚
        }
        else   //如果有时装
        {
            // A fashion item supplies the parts for all five slots from one goods record; when the
            // record is missing, no slot is set.
            GoodsData goodData = GoodsManager.Instance.GetGoods(equip.CharEuipID[13]);   //设置时装
            if (goodData != null)
            {
                string temp = string.Empty;
                // Picks the male or female model ID of the fashion item according to curSex.
                switch (curSex)
                {
                    case 1:
                        temp = DataManager.Instance.GetModelName(goodData.ModelidMale);
                        break;
                    case 2:
                        temp = DataManager.Instance.GetModelName(goodData.ModelidFemale);
                        break;
                }
                // The model name must hold five underscore-separated model IDs, in the order of
                // slots 1, 2, 3, 4, 6 (labelled HELM, SHOULDER, CUIRASS, GLOVE, BOOT in the logs).
                // For example, "101_0_103_104_105" sets slots 1, 3, 4 and 6 and logs a warning for
                // slot 2. Any other field count sets no slot, and SetModelInfo then finds no
                // material.
                string[] strs = temp.Split('_');
                if (strs.Length == 5)
                {
                    int modelID = 0;

                    // A field of "0" or a non-number skips its slot with a warning, leaving that
                    // slot without an entry.
                    if (!strs[0].Equals("0") && int.TryParse(strs[0], out modelID))
                    {
                        curEquipIndex[1] = GetElement(DataManager.Instance.GetModelName(modelID));
                    }
                    else
                    { 
                        //剪影ID与部件斗不匹配
                        Helper.LogWarning("HELM: Fashion Model Id Error " + strs[0]);
                    } 
                    if (!strs[1].Equals("0") && int.TryParse(strs[1], out modelID))
                    {
                        curEquipIndex[2] = GetElement(DataManager.Instance.GetModelName(modelID));
                    }
                    else
                    {
                        Helper.LogWarning("SHOULDER: Fashion Model Id Error " + strs[1]);
                    } 
                    if (!strs[2].Equals("0") && int.TryParse(strs[2], out modelID))
                    {
                        curEquipIndex[3] = GetElement(DataManager.Instance.GetModelName(modelID));
                    }
                    else
                    {
                        Helper.LogWarning("CUIRASS: Fashion Model Id Error " + strs[2]);
                    } 
                    if (!strs[3].Equals("0") && int.TryParse(strs[3], out modelID))
                    {
                        curEquipIndex[4] = GetElement(DataManager.Instance.GetModelName(modelID));
                    }
                    else
                    {
                        Helper.LogWarning("GLOVE: Fashion Model Id Error " + strs[3]);
                    }
                    if (!strs[4].Equals("0") && int.TryParse(strs[4], out modelID))
                    {
                        curEquipIndex[6] = GetElement(DataManager.Instance.GetModelName(modelID));
                    }
                    else
                    { 
                        Helper.LogWarning("BOOT: Fashion Model Id Error " + strs[4]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置空装备 如果出现 设置为默认装备
    /// </summary>
    private void SetNullEquip()
    {
        // The fallback uses fixed male element keys whatever curSex is, and still logs an error so
        // that bad configuration is visible.
        curEquipIndex[1] = GetElement("male_head_lv10");
        curEquipIndex[3] = GetElement("male_body_lv10");
        curEquipIndex[2] = GetElement("male_clavicle_lv10");
        curEquipIndex[4] = GetElement("male_hand_lv10");
        curEquipIndex[6] = GetElement("male_foot_lv10");
        Helper.LogError("当前装备错误，请检查配置文件");
    }

    /// <summary>
    /// 设置人物模型，蒙皮 骨骼等
    /// </summary>
    private void SetModelInfo(GameObject root, string model, Equipment equip, byte occupation, bool showEffect)
    {
        // The root is renamed to the model string, such as "male".
        root.name = model;
        List<Transform> transformSList = new List<Transform>();
        //获取设置角色本体中所有子节点信息集合，以及蒙皮信息设置
        Transform[] ts = root.GetComponentsInChildren<Transform>();   //获取子节点信息集合
        // curMats is reset on each call. It ends up holding one material name per non-null part,
        // in the same order as combineInstances.
        curMats.Clear();
        int matsCounts = 0;
        List<CombineInstance> combineInstances = new List<CombineInstance>();         //合并矩阵[用光照图]要  创建

        //遍历当前人物携带的装备信息，并进行如下操作：
        //1.获取装备材质，进行材质比对，若为不同材质，则材质数量加1，保存当前材质名称
        //2.调用CombineInstance方法，得到Mesh对应的骨骼信息，保存到新创建的CombineInstance对象集合中，为调用CombineMesh做准备
        //3.调用 GetElement方法，保存并设置装备信息集合中的装备信息至当前对象的人物模型与材质

        foreach (CharacterElement curElement in curEquipIndex.Values)
        {
            if (curElement == null) continue;

            string mat = GetMatName(curElement.meshName);    //获取装备相应的材质球名称
            //比对材质 ， 决定瞬后材质数量
            if (!curMats.Contains(mat)) matsCounts++;
            curMats.Add(mat);

            // Only submesh 0 of each part mesh is taken.
            combineInstances.Add(GetCombineMesh(curElement.meshName, 0));    //这里设置部件材质

            // For each bone name, the first transform with that name is appended, and names with
            // no match are skipped. The list therefore follows part order, then each part's bone
            // order, and a bone shared by several parts appears once per part.
            foreach (string bo in curElement.bones)     //身体部件中添加骨骼，获取骨骼边添加边换蒙皮，保存在Transform集合中，用于后面人物蒙皮使用
            {
                //骨骼收集
                foreach (Transform t in ts)
                {
                    if (t.name != bo) continue;
                    transformSList.Add(t);
                    break;
                }
            }
        }

        SkinnedMeshRenderer smr = root.GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            if (smr.sharedMesh == null) smr.sharedMesh = new Mesh();
            // With exactly one distinct material, mergeSubMeshes true collapses all parts into one
            // submesh with one material. With more than one, each part keeps its own submesh and
            // takes the material at the same index in curMats. Zero happens only when every slot
            // is null or absent, and then the mesh is left untouched.
            if (matsCounts == 1)
            {
                smr.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, false);
                smr.materials = GetMaterials(curMats[0]);
            }
            else if (matsCounts > 1)
            {
                smr.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
                smr.materials = GetMaterials(curMats).ToArray();   //设置角色所有贴图       
            }
            else
            {
                Helper.LogError("角色材质球错误");
            }

            //骨骼设置
            smr.bones = root.transform.FindChild("BodyRig/Hips").GetComponentsInChildren<Transform>();          //骨骼设置
            // The renderer keeps the bone list gathered by name above, in that order.
            smr.bones = transformSList.ToArray();
            smr.receiveShadows = false;                            //是否接受实时阴影
            smr.useLightProbes = true;   

            //情况存储
            transformSList = null;
            ts = null;
            smr = null;
        }

        // 设置玩家武器
        StartCoroutine(SetWeapon(root, equip, occupation, showEffect));

        combineInstances = null;
    }


    /// <summary>
    /// 测试mesh合并
    /// </summary>
    IEnumerator TestMesh(GameObject root, Equipment equip, byte occupation, bool showEffect, List<CombineInstance> combineInstances, List<Transform> bones)
    {
        // Resolves the weapon the same way SetWeapon does, but merges the weapon mesh into the
        // root's skinned mesh instead of parenting the weapon. It adds the weapon instance's own
        // transform as the matching bone. As an iterator, it runs only when started with
        // StartCoroutine.
        Transform tran = null;
        GameObject wp1 = null;

        // Rangers use the left-hand weapon mount; every other occupation uses the right-hand one.
        if (occupation == (byte)EOCCUPATION.OC_RANGER)
        {
            tran = root.transform.Find("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon");
        }
        else
        {
            tran = root.transform.Find("BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon");
        }
        // Clears whatever weapon objects already sit under the mount before a new one is made.
        if (tran.childCount > 0)                  //删除父节点为Point的所有子节点
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }
        int weapon = equip.CharEuipID[10];
        if (weapon > 0)
        {
            string strMod = DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(weapon, curSex));

            // The coroutine waits here until the weapon asset has been downloaded, then
            // instantiates it.
            yield return StartCoroutine(AssetManager.Instance.Down(strMod, AssetType.Weapon));                                          //设置武器
            GameObject o = (GameObject)GameObject.Instantiate(AssetManager.Instance.GetResource(strMod, AssetType.Weapon));
            CombineInstance combine = new CombineInstance();
            // Takes the mesh of the first MeshFilter under the instance, searching inactive
            // children too.
            combine.mesh = o.GetComponentsInChildren<MeshFilter>(true)[0].mesh;
            combineInstances.Add(combine);
            bones.Add(o.transform);
            if (root != null && tran != null)
            {
                SkinnedMeshRenderer smr = root.GetComponent<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    if (smr.sharedMesh == null) smr.sharedMesh = new Mesh();
                    smr.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
                    smr.bones = bones.ToArray();

                    smr.receiveShadows = false;                            //是否接受实时阴影
                    smr.useLightProbes = true;


                    //情况存储
                    combineInstances = null;
                    bones = null;
                    smr = null;
                }
                // The temporary instance is destroyed once its mesh has been merged.
                // AssetManager.Clear is then called with the same 10f argument that SetWeapon
                // uses.
                GameObject.Destroy(o);
                AssetManager.Instance.Clear(strMod, AssetType.Weapon, 10f);
            }
        }



    }

    private void DelWeapon(GameObject root)
    {
        Transform tran = null;

        // Clears both hand mounts, whatever the occupation, by destroying their child objects.
        tran = root.transform.Find("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon");
        if (tran.childCount > 0)                  //删除父节点为Point的所有子节点
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }

        tran = root.transform.Find("BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon");

        if (tran.childCount > 0)                  //删除父节点为Point的所有子节点
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }

        tran = null;
    }

    /// <summary>
    /// 设置武器
    /// </summary>
    IEnumerator SetWeapon(GameObject root, Equipment equip, byte occupation, bool showEffect)
    {
        Transform tran = null;
        GameObject wp1 = null;

        // The mount is chosen by occupation: left hand for rangers, right hand for everyone else.
        if (occupation == (byte)EOCCUPATION.OC_RANGER)     
        {
            tran = root.transform.Find("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon");
        }
        else
        {
            tran = root.transform.Find("BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon");
        }
        if (tran.childCount > 0)  //删除父节点为Point的所有子节点
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }
        // Slot 10 of CharEuipID is the weapon item ID; zero or below means no weapon is attached.
        int weapon = equip.CharEuipID[10];
        if (weapon > 0)
        {
            // The weapon's model name is resolved by sex, the same way as for armour.
            string strMod = DataManager.Instance.GetModelName(GoodsManager.Instance.GetModelIDBySex(weapon, curSex));
            string mat = AssetManager.Instance.GetMaterialName(strMod, AssetType.Weapon);  
            // The weapon material is downloaded only the first time it is needed, then cached in
            // mMaterials for later calls.
            if (!mMaterials.ContainsKey(mat))                
            {
                yield return StartCoroutine(AssetManager.Instance.Down(mat, AssetType.Material));
                mMaterials[mat] = AssetManager.Instance.GetMaterial(mat);
            }
            yield return StartCoroutine(AssetManager.Instance.Down(strMod, AssetType.Weapon));
            // After the downloads have yielded, the root may have been destroyed in the meantime.
            // Unity's null check then skips attaching the weapon.
            if (root != null && tran != null)
            {
                wp1 = (GameObject)GameObject.Instantiate(AssetManager.Instance.GetResource(strMod, AssetType.Weapon));     //设置武器
                if (wp1 != null)
                {
                    // Parenting first and then resetting local scale, position and rotation places
                    // the weapon exactly at the mount.
                    wp1.transform.parent = tran;
                    wp1.transform.localScale = Vector3.one;
                    wp1.transform.localPosition = Vector3.zero;
                    wp1.transform.localRotation = Quaternion.identity;

                    // Effects are added only when requested. Generate without a flag, and
                    // ChangeEquip, both request them.
                    if (showEffect)
                    {
                        StartCoroutine(SetWeaponEffect(wp1, equip.GetRefineEffect(EQUIPMENT_COLUMN.ECN_WEAPON), equip.GetInlayEffect(EQUIPMENT_COLUMN.ECN_WEAPON), occupation));
                    }
                    // Only the first MeshRenderer under the weapon gets the cached material.
                    if (wp1.GetComponentsInChildren<MeshRenderer>(true).Length > 0)
                    {
                        wp1.GetComponentsInChildren<MeshRenderer>(true)[0].sharedMaterial = GetMaterial(mat);
                    }
                    AssetManager.Instance.Clear(strMod, AssetType.Weapon, 10f);
                }
            }
        }
    }

    /// <summary>
    /// 设置武器特效
    /// </summary>
    IEnumerator SetWeaponEffect(GameObject wp1, int refineEffect, int inlayEffect, byte occ)
    {
        if (wp1 != null)
        {
            // Effects live under the weapon's "Point" child, and existing effects there are
            // destroyed first.
            Transform tran = wp1.transform.Find("Point");
            if (tran != null && tran.childCount > 0)
            {
                for (int i = 0; i < tran.childCount; i++)
                {
                    GameObject.Destroy(tran.GetChild(i).gameObject);
                }
            }
            if (refineEffect > 0)
            {
                // The refine effect name is "effect_JL0" followed by the level. For example,
                // refine level 3 loads "effect_JL03".
                string str = "effect_JL0" + refineEffect;
                yield return StartCoroutine(AssetManager.Instance.Down(str, AssetType.Effect));
                GameObject effct = (GameObject)GameObject.Instantiate(AssetManager.Instance.GetResource(str, AssetType.Effect));
                effct.transform.parent = tran;
                effct.transform.localScale = Vector3.one;
                effct.transform.localPosition = Vector3.zero;
                effct.transform.localRotation = Quaternion.identity;

                effct = null;
                AssetManager.Instance.Clear(str, AssetType.Effect, 1f);
            }
            if (inlayEffect > 0)
            {
                // The inlay effect prefix depends on occupation: berserkers use "effect_zs0", all
                // others "effect_LV0". For example, a berserker with inlay 2 loads "effect_zs02".
                string str = "effect_LV0";
                switch ((EOCCUPATION)occ)
                {
                    case EOCCUPATION.OC_BERSERKER:   //狂战
                        str = "effect_zs0";
                        break;
                    default:
                        str = "effect_LV0";
                        break;
                }
                str = str + inlayEffect;
                yield return StartCoroutine(AssetManager.Instance.Down(str, AssetType.Effect));
                GameObject effct = (GameObject)GameObject.Instantiate(AssetManager.Instance.GetResource(str, AssetType.Effect));
                effct.transform.parent = tran;
                effct.transform.localScale = Vector3.one;
                effct.transform.localPosition = Vector3.zero;
                effct.transform.localRotation = Quaternion.identity;
                effct = null;
                AssetManager.Instance.Clear(str, AssetType.Effect, 1f);
            }
        }
    }

    public void SetWeaponEffect(int weapon)
    {

    }

    /// <summary>
    /// 按性别合并Mesh
    /// </summary>
    private void CombineMesh(GameObject root, GameObject wpn)
    {

        // Merges the root's current skinned mesh with the first mesh found under wpn into one
        // mesh. The weapon's MeshFilter transform becomes an extra bone appended after the body
        // bones, its materials follow the body materials, and the weapon object is then hidden.
        List<BoneWeight> weights = new List<BoneWeight>();  //存储权值信息
        CombineInstance[] combineInstances = new CombineInstance[2];
        SkinnedMeshRenderer smr = root.GetComponent<SkinnedMeshRenderer>();
        List<Material> materials = new List<Material>();                     //带贴图信息列表
        List<Transform> transforms = new List<Transform>();                  //骨骼
        int subIndex = 0;

        //合并身体
        combineInstances[0].mesh = smr.sharedMesh;                            //待合并的Mesh
        combineInstances[0].subMeshIndex = 0;                                 //索引号
        combineInstances[0].transform = smr.transform.localToWorldMatrix;     //变换矩阵

        transforms.AddRange(smr.bones);
        materials.AddRange(smr.sharedMaterials);
        //武器
        MeshFilter mf = wpn.GetComponentInChildren<MeshFilter>();
        combineInstances[1].mesh = mf.mesh;
        combineInstances[1].subMeshIndex = 1;
        combineInstances[1].transform = mf.transform.localToWorldMatrix;
        transforms.Add(mf.transform);
        materials.AddRange(wpn.GetComponentInChildren<MeshRenderer>().materials);
        wpn.SetActive(false);
        List<Matrix4x4> bindposes = new List<Matrix4x4>();  //适配矩阵，用于生成后随缩放等而重新适配模型
        Matrix4x4 bindpose = root.transform.worldToLocalMatrix;
        // Builds one bind pose per bone, in the same order as smr.bones, from the bone's current
        // world-to-local matrix multiplied by the root's world-to-local matrix.
        for (int i = 0; i < transforms.Count; i++)
        {
            bindposes.Add(transforms[i].worldToLocalMatrix * bindpose);
        }
        // The result goes into a fresh Mesh because the current sharedMesh is itself one of the
        // combine sources.
        smr.sharedMesh = new Mesh();
        //将带权值的骨骼SkinnedMeshRenderer实例的所有Mesh合并为一个Mesh   
        smr.sharedMesh.CombineMeshes(combineInstances, false, false);
        // Bind poses and bones are assigned after combining, so they apply to the newly combined
        // mesh.
        smr.sharedMesh.bindposes = bindposes.ToArray();
        smr.bones = transforms.ToArray();
        smr.materials = materials.ToArray();

    }

    /// <summary>
    /// 生成玩家本体
    /// </summary>
    public GameObject Generate(Equipment equip, PlayerDisplay pd)
    {
        // This default overload always shows weapon effects.
        return Generate(equip, pd, true);
    }
    public GameObject Generate(Equipment equip, PlayerDisplay pd, bool showEffect)
    {
        // Sex 1 builds the male body and sex 2 the female body; any other value logs an error and
        // returns null.
        if (pd.Sex == 1)
        {
            return Generate("male", equip, pd, showEffect);
        }
        else if (pd.Sex == 2)
        {
            return Generate("female", equip, pd, showEffect);
        }
        else
        {
            Helper.LogError("性别错误！ sex:" + pd.Sex);
            return null;
        }
    }
    private GameObject Generate(string mode, Equipment equip, PlayerDisplay pd, bool showEffet)
    {
        //获取角色装备等信息
        CreatBaseCharacter(mode, equip, pd);

        //主要调用的方法，生成玩家本体
        GameObject modeObj = (GameObject)GameObject.Instantiate(characterBaseObjs[mode]);
        // The whole body is scaled by the stature value through Helper.
        modeObj.transform.localScale = MySingleton<Helper>.Instance.GetStature(pd.Stature);

        SetModelInfo(modeObj, mode, equip, pd.Occupation, showEffet);   //设置角色本体信息

        return modeObj;
    }

    /// <summary>
    /// 更换当前玩家的装备
    /// </summary>
    public void ChangeEquip(GameObject root, Equipment equip, PlayerDisplay pd)
    {
        // Rebuilds an existing character in place instead of creating a new one. An unknown sex
        // logs an error and continues with an empty model string, so curSex keeps its previous
        // value.
        string model = string.Empty;
        switch (pd.Sex)
        {
            case (byte)EMSEX.MALE:
                model = "male";
                break;
            case (byte)EMSEX.FEMALE:
                model = "female";
                break;
            default:
                Helper.LogError("性别错误！！！ sex : " + pd.Sex);
                break;
        }
        CreatBaseCharacter(model, equip, pd);
        SetModelInfo(root, model, equip, pd.Occupation, true);
    }


    #region Init

    /// <summary>
    /// 按性别自定义配置读取资源 本体 ， 装备贴图材质球，骨骼信息
    /// </summary>
    IEnumerator InitSetting()
    {
        // The base-info bundle lists the part-set names. Generate later reads base bodies under
        // "male" and "female", so those names must appear in the list.
        string url = AssetManager.Instance.GetUrl("res_player_baseinfo");

        //建立数据流
        WWW _www = new WWW(url);
        yield return _www;
        // Any download error ends the whole initialisation, and LoadingOver stays false.
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        //读取base.assets数据，查看自定义信息
        StringHolder baseInfo = (StringHolder)_www.assetBundle.mainAsset;


        // _Elements is rebuilt on every Init, while the other dictionaries keep their entries and
        // overwrite them by key.
        _Elements = new Dictionary<string, CharacterElement>();

        // The list is read before the bundle is unloaded; Unload(false) keeps already loaded
        // assets alive while freeing the bundle.
        _www.assetBundle.Unload(false);                     
        _www = null;

        //动态处理牵涉到2战人物模型相关的所有数据
        foreach (string str in baseInfo.content)
        {
            // Each set has its own bundle, "res_player_" plus the set name, holding its meshes,
            // bone lists and material lists.
            url = AssetManager.Instance.GetUrl("res_player_" + str);
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
                yield break;
            }
            //提取网格信息汇集
            SubMeshHolder mesh = (SubMeshHolder)_www.assetBundle.Load(str + "meshs", typeof(SubMeshHolder));
            for (int i = 0; i < mesh.meshs.Length; i++)
            {
                mMeshs[str + "_" + mesh.meshs[i].name.ToLower()] = mesh.meshs[i];//多了"_"前缀
            }


            //获取bones和mats信息
            StringHolder bone = (StringHolder)_www.assetBundle.Load(str + "bones", typeof(StringHolder));   //一个排列着骨骼的数组，但不知道对应关系，推测与模型相关
            StringHolder mats = (StringHolder)_www.assetBundle.Load(str + "mats", typeof(StringHolder));     //材质、贴图
            if (mats != null)
            {
                for (int i = 0; i < mats.content.Length; i++)
                {
                    // Each mats entry must be "partName,materialName"; entries with any other
                    // number of fields are logged and skipped.
                    string[] _mats = mats.content[i].Split(',');
                    if (_mats.Length == 2)
                    {
                        matsName[str + "_" + _mats[0]] = _mats[1];
                        if (!character_mats.Contains(_mats[1]))
                        {
                            character_mats.Add(_mats[1]);
                        }
                    }
                    else
                    {
                        Helper.LogError("人物资源材质球有问题：" + str);
                    }
                }
            }

            //保存装备的骨骼信息
            //bones信息应该是和模型那边一一对应的代码猜测,和人物身体各个部位有关
            string eleName = string.Empty;
            Helper.Log(str + ":" + bone.content.Length);

            //保存装备骨骼信息
            foreach (string bo in bone.content)
            {
                CharacterElement element = new CharacterElement();   //创建单个角色信息存储对象
                // A bone entry starts with the part name, followed by bone names. For example,
                // "head_lv10,Head,Neck" in set "male" gives element "male_head_lv10" with bones
                // [Head, Neck].
                string[] bones = bo.Split(',');   //骨骼split保存
                if (bones.Length > 1)
                {
                    //保存键值
                    eleName = str + "_" + bones[0];
                    element.bones = new string[bones.Length - 1];

                    // Copies every field except the first into the element's bone list.
                    System.Array.Copy(bones, 1, element.bones, 0, bones.Length - 1);
                    element.meshName = eleName;
                    // Dictionary.Add throws if two entries in one run produce the same element
                    // key.
                    _Elements.Add(eleName, element);
                }
                else
                {
                    Helper.LogError("bones is error : " + bo);
                }

                bones = null;
            }

            //保存装备 角色本体和装备本体的数据
            _www.assetBundle.Unload(false);

            // Each set's base body bundle is loaded only once, even across repeated Init calls.
            if (!characterBaseObjs.ContainsKey(str))
            {
                _www = null;
                url = AssetManager.Instance.GetUrl("res_player_" + str + "_characterbase");

                _www = new WWW(url);
                yield return _www;
                if (_www.error != null)
                {
                    Helper.LogError(_www.error);
                    yield break;
                }
                // The base body is loaded by the fixed asset name "res_player_characterbase" from
                // that set's bundle.
                characterBaseObjs.Add(str, _www.assetBundle.Load("res_player_characterbase", typeof(GameObject)));
                _www.assetBundle.Unload(false);

                _www = null;
                url = null;
            }
        }

        baseInfo = null;
        _www = null;


        //材质球和相关等信息
        for (int i = 0; i < character_mats.Count; i++)
        {
            yield return StartCoroutine(AssetManager.Instance.Down(character_mats[i], AssetType.Material));
            mMaterials[character_mats[i]] = AssetManager.Instance.GetMaterial(character_mats[i]);
        }
        LoadingOver = true;

    }

    /// <summary>
    /// ，IManager设置接口类，先实现这个界面资源路径和对应信息的初始化
    /// </summary>
    public bool Init()
    {
        // Init returns true at once; completion is signalled later through LoadingOver, which is
        // reset here first.
        LoadingOver = false;
        StartCoroutine(InitSetting());
        return true;
    }
    #endregion
}
