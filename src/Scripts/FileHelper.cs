public class FileHelper
{
}
