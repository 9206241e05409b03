/*
 * Save reply; ProgressStatus stays null when its element is missing or empty.
 */
using System;

namespace LionRush.PortalAPI.Response
{
    public class SetWorldProgressResponse : PortalResponse
    {
        public Nullable<bool> ProgressStatus;
    }
}
