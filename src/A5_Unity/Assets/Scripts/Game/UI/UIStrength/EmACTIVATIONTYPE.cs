public enum EmACTIVATIONTYPE
{
}
