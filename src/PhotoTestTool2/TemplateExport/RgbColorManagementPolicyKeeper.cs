using System;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Makes the changes in the application color management policy for RGB images.
    /// Restores the original color management policy on this class deletion.
    /// </summary>
    public class RgbColorManagementPolicyKeeper : IDisposable
    {
        /// <summary>
        /// Stays null when the requested policy already matches, which makes Dispose skip the
        /// restore.
        /// </summary>
        private Application? application;
        private readonly ColorManagementPolicy originalPolicy;

        /// <summary>
        /// Initializes the instance of the <see cref="RgbColorManagementPolicyKeeper"/> class.
        /// </summary>
        /// <param name="app">An Application instance.</param>
        /// <param name="policy">A color management policy value.</param>
        public RgbColorManagementPolicyKeeper(Application app, ColorManagementPolicy policy)
        {
            ColorManagementPolicy prevPolicy = PhotoUtils.GetRGBColorManagementPolicy(app);

            // The policy is changed and recorded only when it differs, so Dispose restores only
            // what this instance changed.
            if(prevPolicy != policy)
            {
                // The policy is set before the fields are recorded. If this call throws, the
                // constructor fails and no restore can happen later.
                PhotoUtils.SetRGBColorManagementPolicy(app, policy);
                this.originalPolicy = prevPolicy;
                this.application = app;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources of the <see cref="RgbColorManagementPolicyKeeper"/> class.
        /// </summary>
        /// <param name="disposing">A value indicating whether we are in Dispose(bool) call.</param>
        /// <remarks>If we are in Dispose(bool) call, the Application's RGB color management policy is restored to
        /// the value what was before it was changed by this instance.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // application is cleared after restoring, so a second Dispose does not set the policy
            // again.
            if (disposing && application != null)
            {
                PhotoUtils.SetRGBColorManagementPolicy(application, this.originalPolicy);
                this.application = null;
            }
        }
    }
}
