public class stLabelDeleteCharSelectUserCmd
{
}
