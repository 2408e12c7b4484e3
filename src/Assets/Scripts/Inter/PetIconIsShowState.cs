public enum PetIconIsShowState
{
}
