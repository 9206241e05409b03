/*
 * Supplies the identifier that PortalAPI passes to each job it initialises.
 */
namespace LionRush.PortalAPI.Request
{
    public interface IPortalRequestIdentifier
    {
        string Id
        {
            get;
        }
    }
}
