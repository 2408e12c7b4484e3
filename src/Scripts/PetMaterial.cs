//精灵进阶需要的一种材料
public class PetMaterial
{
    //材料的原始名
    public string GoodsOccName;
    public int needNum;

    /// <summary>
    /// Builds a new PetMaterial carrying the same GoodsOccName and needNum. A null PetUpMaterial
    /// converts to null instead of throwing.
    /// </summary>
    public static implicit operator PetMaterial(PetUpMaterial material)
    {
        if (material == null)
        {
            return null;
        }
        PetMaterial petmat = new PetMaterial();
        petmat.GoodsOccName = material.GoodsOccName;
        petmat.needNum = material.needNum;
        return petmat;
    }
}
