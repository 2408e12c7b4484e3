public class MyFile
{
}
