public enum ERANKLIST
{
}
