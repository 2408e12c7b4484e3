/*
 * Collects standalone experiments on one MonoBehaviour: random food picking within a budget, an
 * MD5-keyed RC4-style encoded string built in Start, a device-information printout with one-time
 * UI root creation, asset bundle and animator loading coroutines, and the merging of child skinned
 * meshes into one atlas-textured renderer. Start is the only Unity callback here with a body. The
 * parts share few fields: foods and bShowFood serve the food list, and bOne serves the UI root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Net.Sockets;
using System.Reflection;
public class TestUI : MonoBehaviour
{
    public Terrain terrain;

    private bool bShowFood = false;



    public struct WalkInfo1
    {
        public Vector3 pos;
        public bool walkable;
    }

    public void TestTerrain()
    {
        // Terrain size is truncated to whole units, so 500.7 becomes 500.
        var xSize = (int)terrain.terrainData.size.x;
        var zSize = (int)terrain.terrainData.size.z;
        var layer = terrain.terrainData.splatPrototypes; //取得地形的SplatPrototype
        Texture2D img = new Texture2D(xSize, zSize);
    }

    public GUISkin skin;
    public Font font;
    private bool bOne = false;

    #region  食品geted
    private int length;
    private int width;
    private WalkInfo1[,] mapinfo;
    GameObject obj;

    List<TestFood> foods = new List<TestFood>();

    private string _money = "400";
    private string _username = "p1";
    private string _password = "1";
    private string _downFile = string.Empty;
    private string _State = "Disconnect.";
    private string _Version = "0.0.1";
    private string _ip = "192.168.56.101";
    private string _port = "gate";

    /// <summary>
    /// The config is loaded again on every call, and each pick is removed from that copy, so no
    /// food is chosen twice in one call. Picking continues while the unspent budget exceeds the
    /// cheapest price plus 20: with a total of 400 and a cheapest price of 30, it stops once more
    /// than 350 is spent. lowestmoney comes from the full list once. Picks are appended to the
    /// foods field, and that same list is returned.
    /// </summary>
    public List<TestFood> GetFood(int total)
    {
        FoodConfig config = MyXML.LoadXml<FoodConfig>("D:\\FoodConfig.XML");
        int alreadgetcount = 0;
        int lowestmoney = config.GetMinMoney();
        while (total - alreadgetcount > lowestmoney + 20)
        {
            int index = config.Foods.Count;
            int tarIndex = UnityEngine.Random.Range(0, index);
            alreadgetcount += config.Foods[tarIndex].money;
            foods.Add(config.Foods[tarIndex]);
            config.Foods.RemoveAt(tarIndex);
        }
        config = null;
        return foods;
    }
  
    #endregion

    /// <summary>
    /// The list is hidden, three frames pass, and then the list is refilled from _money. foods is
    /// cleared first because GetFood appends to it. A non-numeric _money makes Int32.Parse throw
    /// before bShowFood is set again.
    /// </summary>
    IEnumerator ShowFood()
    {
        bShowFood = false;
        yield return 1;
        yield return 1;
        yield return 1;
        foods.Clear();
        foods = GetFood(Int32.Parse(_money));
        bShowFood = true;
    }

    private void GUIFood()
    {
        if (!bShowFood)
        {
            return;
        }

        for (int i = 0; i < foods.Count; ++i)
        {
            // Rows sit 30 pixels apart starting at y 30, so the third food (i 2) is drawn at y 90.
            GUI.Label(new Rect(400, (i * 30) + 30, 100, 100), foods[i].name);
        }
    }

    private void  Start()
    {
        Debug.LogError(Helper.GetUTCTimeMillisecond().ToString());

        var s1 = "3e4r";
        var s2 = "2w3sewrw";
        int len = 4;
        // s1 is hashed. Hashing its first 16 characters gives s11, and hashing the rest gives s22.
        // time keeps only the last len (4) characters of the timestamp's hash.
        s1 = Helper.MD5(s1);
        string time1 = "1393229146065";
        Debug.LogError(time1);
        var s11 = Helper.MD5(s1.Substring(0, 16));
        var s22 = Helper.MD5(s1.Substring(16));
        var time = Helper.MD5(time1);
        time = time.Substring(time.Length - len);
        Debug.LogError(s1);
        Debug.LogError(s11);
        Debug.LogError(s22);
        // The cipher key npwd is s11 followed by the hash of s11 plus the time suffix, and nKey is
        // its length.
        string npwd = s11 + Helper.MD5(s11 + time);
        long nKey = npwd.Length;

        // The payload is the number 0 padded to ten digits (0000000000), then the first 16
        // characters of the hash of s2 plus s22, then s2 itself.
        s2 = string.Format("{0:0000000000}{1}{2}", 0, Helper.MD5(s2 + s22).Substring(0, 16), s2);
        Debug.LogError(s2);
        long nLen = s2.Length;

        System.Text.StringBuilder outString = new System.Text.StringBuilder();
        ArrayList s = new ArrayList();
        // This is RC4-style key scheduling. s starts as the identity permutation of 0 to 255, and
        // key repeats the character codes of npwd cyclically through i % nKey. Each step swaps
        // s[i] with s[j], where j adds s[i] and key[i] modulo 256.
        for (int i = 0; i <= 255; i++)
        {
            s.Add(i);
        }
        ArrayList key = new ArrayList();
        for (int i = 0; i <= 255; i++)
        {
            char a = npwd[(int)(i % nKey)];
            key.Add((int)a);
        }
        int j = 0;
        for (int i = 0; i <= 255; i++)
        {
            j = (int)((j + (int)s[(int)i] + (int)key[(int)i]) % 256);
            int temp = (int)s[i];
            s[(int)i] = s[j];
            s[(int)j] = temp;
        }

        // In the keystream stage, k steps by one and n adds s[k], both modulo 256, and the two
        // entries are swapped. Each payload character is then XORed with s[(s[k] + s[n]) % 256].
        // The output is as long as the payload, and running the same key over the output restores
        // the payload.
        int k = 0, n = 0;
        for (int i = 0; i < nLen; ++i)
        {
            k = (k + 1) % 256;
            n = (n + (int)s[k]) % 256;
            int xch = (int)s[k];
            s[k] = s[n];
            s[n] = xch;
            outString.Append((char)(s2[i] ^ (int)s[((int)s[k] + (int)s[n]) % 256]));
        }
        Debug.LogError(outString);
        // The 4-character time suffix stays in clear text in front, dashes are removed from the
        // encoded part, and the whole string is URL-escaped as UTF-8.
        var dcp = time + Base64.encode(outString.ToString()).Replace("-", string.Empty);
        dcp = WWW.EscapeURL(dcp, Encoding.UTF8);
        Debug.LogError(dcp);
    }

    private void OnInfo()
    {
        // A single large label lists each SystemInfo value followed by its property name, one per
        // line.
        GUI.Label(new Rect(260, 16, 1200, 1200), SystemInfo.deviceModel + " ,deviceModel\n" + SystemInfo.deviceName + " ,deviceName\n"
             + SystemInfo.deviceType + " ,deviceType\n" + SystemInfo.deviceUniqueIdentifier + " ,deviceUniqueIdentifier\n"
             + SystemInfo.graphicsDeviceID + " ,graphicsDeviceID\n" + SystemInfo.graphicsDeviceName + " ,graphicsDeviceName\n"
             + SystemInfo.graphicsDeviceVendor + " ,graphicsDeviceVendor\n" + SystemInfo.graphicsDeviceVendorID + " ,graphicsDeviceVendorID\n"
             + SystemInfo.graphicsDeviceVersion + " ,graphicsDeviceVersion\n" + SystemInfo.graphicsMemorySize + " ,graphicsMemorySize\n"
             + SystemInfo.graphicsPixelFillrate + " ,graphicsPixelFillrate\n" + SystemInfo.graphicsShaderLevel + " ,graphicsShaderLevel\n"
             + SystemInfo.maxTextureSize + " ,maxTextureSize\n" + SystemInfo.npotSupport + " ,npotSupport\n"

             + SystemInfo.operatingSystem + " ,operatingSystem\n" + SystemInfo.processorCount + " ,processorCount\n"
             + SystemInfo.processorType + " ,processorType\n" + SystemInfo.supportedRenderTargetCount + " ,supportedRenderTargetCount\n"
             + SystemInfo.supports3DTextures + " ,supports3DTextures\n" + SystemInfo.supportsAccelerometer + " ,supportsAccelerometer\n"
             + SystemInfo.supportsComputeShaders + " ,supportsComputeShaders\n" + SystemInfo.supportsGyroscope + " ,supportsGyroscope\n"
             + SystemInfo.supportsImageEffects + " ,supportsImageEffects\n" + SystemInfo.supportsInstancing + " ,supportsInstancing\n"

             + SystemInfo.supportsLocationService + " ,supportsLocationService\n" + SystemInfo.supportsRenderTextures + " ,supportsRenderTextures\n"
             + SystemInfo.supportsShadows + " ,supportsShadows\n" + SystemInfo.supportsStencil + " ,supportsStencil\n"
             + SystemInfo.supportsVertexPrograms + " ,supportsVertexPrograms\n" + SystemInfo.supportsVibration + " ,supportsVibration\n"
             + SystemInfo.systemMemorySize + " ,systemMemorySize\n");

        // OnGUI can run several times per frame, so bOne makes UIRoot_Main load only once. It is
        // placed at x -1000 and kept across scene loads, and later calls draw a done label
        // instead.
        if (!bOne)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("UIRoot_Main"));
            go.transform.localPosition = new Vector3(-1000, 0, 0);
            DontDestroyOnLoad(go);
            bOne = true;
        }
        else
        {
           GUI.Label(new Rect(760, 16, 1200, 1200), "Instantiate Over!!!");
        }
    }

    public void OnGUI()
    {
    }

    void Update()
    {
    }

    private IEnumerator DTest()
    {
        string url = AssetManager.AssetRootPath + "Prefab/Female.unity3d";
        int k = 0;
        k++;
        url = "file://H:controller.unity3d";
        // LoadFromCacheOrDownload keys its cache on the URL and version 98789, so a cached copy is
        // reused until that number changes.
        WWW _www = WWW.LoadFromCacheOrDownload(url, 98789);

        yield return _www;

        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        AssetBundle assetBundle = _www.assetBundle;
        UnityEngine.Object control = assetBundle.mainAsset;

        yield return 2;
        url = AssetManager.AssetRootPath + "Prefab/Female.unity3d";
        _www = WWW.LoadFromCacheOrDownload(url, 98789);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        GameObject player = (GameObject)Instantiate(_www.assetBundle.mainAsset);
        Animator animator = player.GetComponent<Animator>();
        UnityEngine.Object anController = Resources.Load("Female");
        System.Type engineAnimatorController = anController.GetType();
        // The controller is set by looking up a member named SetAnimatorController on the runtime
        // type of the loaded Female resource. That member is invoked with the animator and the
        // controller.
        engineAnimatorController.InvokeMember("SetAnimatorController", BindingFlags.InvokeMethod, System.Type.DefaultBinder, String.Empty, new object[] { animator, anController });


        yield return 1;
        player.transform.localPosition = Vector3.zero;

        yield return 1;
    }

    public IEnumerator Download(string url)
    {
        TestLog.Print("Download");
        WWW download;
        if (url.IndexOf("file://") == 0 || url.IndexOf("http://") == 0)
        {
            download = new WWW(url);
        }
        else if (  Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer )
        {
            download = new WWW("/AssetBundles/" + url);
        }
        else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            download = new WWW("file://" + Application.dataPath + "/Bundles/" + url);
        }
        else
        {
            TestLog.Print("Error.");
            yield break;
        }

        yield return download;

        download.LoadUnityWeb();
    }

    public void OnApplicationQuit()
    {
       
    }
    public void Connect()
    {
    }

 

    private IEnumerator testLoad()
    {
        WWW _www = new WWW(AssetManager.AssetRootPath + "Prefab/Female.unity3d");
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        GameObject ren = (GameObject)Instantiate(_www.assetBundle.mainAsset);
        // Female.controller is looked up only so that a marker is logged when it is absent.
        UnityEngine.Object ass = _www.assetBundle.Load("Female.controller");
        if(ass == null)
        {
             Helper.Log.Invoke("111111111111111111111111111");
        }
        // Destroy takes effect at the end of the frame, and the 0.2 second wait lets the old
        // Animator go before a fresh one is added and the object is shown again.
        Destroy(ren.GetComponent<Animator>());
        ren.SetActive(false);
        yield return new WaitForSeconds(0.2f);

        ren.AddComponent<Animator>();
        ren.SetActive(true);
        ren.transform.localPosition = new UnityEngine.Vector3(-7.723673f, 10.81717f, -30.47967f);
    }

    private IEnumerator tttt()
    {
        Helper.Log.Invoke("1111111111111111111");
        Helper.Log.Invoke("22222222222222222222222222");
        yield break;
    }

	IEnumerator Logintest()
    {
        Helper.Log.Invoke("1111111111111111111");
        Helper.Log.Invoke("22222222222222222222222222");
        yield break;
	}

    /// <summary>
    /// Merges every child SkinnedMeshRenderer into one renderer on this object. Bone weights are
    /// re-indexed into one shared bone list, the meshes become a single submesh, and the textures
    /// are packed into one atlas whose rectangles the UVs are remapped into. Each source object is
    /// destroyed after it is read.
    /// </summary>
    private void Testcc()
    {
        SkinnedMeshRenderer[] all = this.GetComponentsInChildren<SkinnedMeshRenderer>();
        List<Transform> bones = new List<Transform>();
        List<BoneWeight> weights = new List<BoneWeight>();
        List<CombineInstance> combines = new List<CombineInstance>();
        List<Texture2D> textures = new List<Texture2D>();

        int sum = 0;
        foreach (SkinnedMeshRenderer smr in all)
        {
            sum += smr.sharedMesh.subMeshCount;
        }

        // index[i] stores the vertex count of renderer i, which later identifies the source of
        // each combined vertex.
        int[] index = new int[sum];
        int temp = 0;

        for (int i = 0; i < all.Length; i++)
        {

            SkinnedMeshRenderer smr = all[i];

            BoneWeight[] bl = smr.sharedMesh.boneWeights;

            foreach (BoneWeight bw in bl)
            {
                // BoneWeight is a struct, so bww is a copy. Its indices move past the bones
                // gathered earlier, so after a first renderer with 20 bones, index 3 of the second
                // becomes 23.
                BoneWeight bww = bw;

                bww.boneIndex0 += temp;
                bww.boneIndex1 += temp;
                bww.boneIndex2 += temp;
                bww.boneIndex3 += temp;

                weights.Add(bww);

            }

            temp += smr.bones.Length; // 骨骼绑定

            foreach (Transform bone in smr.bones)
            {
                bones.Add(bone);
            }

            //材质
            if (smr.material.mainTexture != null)
            {
                textures.Add(smr.renderer.material.mainTexture as Texture2D);
            }
            else
            {
                textures.Add(new Texture2D(1, 1));
            }


            CombineInstance c = new CombineInstance();

            c.mesh = smr.sharedMesh;
            index[i] = c.mesh.vertexCount;
            c.transform = smr.transform.localToWorldMatrix;
            combines.Add(c);
            Destroy(smr.gameObject);

        }


        List<Matrix4x4> bindposes = new List<Matrix4x4>();

        for (int i = 0; i < bones.Count; i++)
        {
            // Each bind pose maps this object's space into the bone's local space at the current
            // pose.
            bindposes.Add(bones[i].worldToLocalMatrix * transform.localToWorldMatrix);

        }


        SkinnedMeshRenderer single = this.gameObject.AddComponent<SkinnedMeshRenderer>();

        single.sharedMesh = new Mesh();
        // The first true merges all submeshes into one, which is why a single material is enough.
        // The second true applies each CombineInstance transform.
        single.sharedMesh.CombineMeshes(combines.ToArray(), true, true);
        //uv 坐标 偏移   

        Texture2D texture2D = new Texture2D(128, 128);
        // The textures are packed without padding. The returned rects are in 0 to 1 UV units, one
        // per texture, in input order.
        Rect[] rect = texture2D.PackTextures(textures.ToArray(), 0);

        Vector2[] uvs = single.sharedMesh.uv;

        Vector2[] uvsnew = new Vector2[uvs.Length];
        int a = 0; int ta = 0;
        // ta is the first combined vertex of source a, and a advances once i passes that range.
        // With vertex counts of 100 and 50, vertices 0 to 99 use rect[0] and 100 to 149 use
        // rect[1]. Lerp maps a source u of 0.5 into a rect spanning 0.5 to 1 as 0.75.
        for (int i = 0; i < uvsnew.Length; i++)
        {
            if (i >= index[a] + ta)
            {
                ta += index[a];
                a++;
            }

            uvsnew[i].x = Mathf.Lerp(rect[a].xMin, rect[a].xMax, uvs[i].x);
            uvsnew[i].y = Mathf.Lerp(rect[a].yMin, rect[a].yMax, uvs[i].y);
        }

        Material ma = new Material(Shader.Find("Diffuse"));
        ma.mainTexture = texture2D;
        single.sharedMesh.uv = uvsnew;
        single.sharedMaterial = ma;


        single.bones = bones.ToArray();
        // The weights index into the merged bones array, which matches the bind poses one to one.
        single.sharedMesh.boneWeights = weights.ToArray();
        single.sharedMesh.bindposes = bindposes.ToArray();
        // Bounds are recomputed because the combined vertices cover every source mesh.
        single.sharedMesh.RecalculateBounds();

    }
}
