public class MD5Helper
{
}
