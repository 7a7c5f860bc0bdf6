/*
 * An empty class that holds no state and defines no behaviour.
 */
namespace ATV71Protection
{
    public class ATV71ProtectionCreationOption
    {
    }
}
