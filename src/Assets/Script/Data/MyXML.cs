public class MyXML
{
}
