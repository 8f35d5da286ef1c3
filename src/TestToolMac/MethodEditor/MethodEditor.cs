/*
 * Opens a modal method list editor for a TemplateUserImageInfo in the property grid and reports
 * the outcome to a registered receiver. EditValue stores the caller's service provider, subscribes
 * to the controller's Closed event, shows the window, then unsubscribes and disposes the
 * controller. On close, the handler resolves IEditorChangeNotificationReceiver from that stored
 * provider and passes it the image and the IsEdited flag. The edited value itself is returned
 * unchanged.
 */
using System;
using System.ComponentModel;
using MacPropertyGrid;
using AppKit;
using CoreGraphics;
using Autofac;
using Microsoft.Extensions.DependencyInjection;
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.MethodEditor
{
    /// <summary>
    /// メソッドのエディターです。
    /// </summary>
    public class MethodEditor : MacTypeEditor
    {
        /// <summary>
        /// エディタ値の更新通知受信インタフェイスです。
        /// </summary>
        public interface IEditorChangeNotificationReceiver
        {
            /// <summary>
            /// エディタ値の変更を通知します。
            /// </summary>
            /// <param name="sender">通知元のエディターです。</param>
            /// <param name="userImage">更新対象のユーザー画像情報です。</param>
            /// <param name="edited">変更の有無です。</param>
            void NotifyEdited(MethodEditor sender, TemplateUserImageInfo userImage, bool edited);
        }

        /// <summary>
        /// Set in EditValue before the window opens, because the Closed handler resolves the
        /// receiver from it.
        /// </summary>
        IServiceProvider serviceProvider;
        /// <summary>
        /// 値をエディットします。
        /// </summary>
        /// <param name="context">コンテキスト情報です。</param>
        /// <param name="provider">サービスプロバイダーです。</param>
        /// <param name="value">エディットを行うオブジェクトです。</param>
        /// <returns>エディットされたオブジェクトです。</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null context, or an instance of any other type, skips the editor.
            var userImage = context?.Instance as TemplateUserImageInfo;

            if (userImage != null)
            {
                serviceProvider = provider;

                using (var controller = new MethodListEditorController(provider))
                {
                    controller.Closed += OnMethodEditorWindowClosed;
                    controller.UserImage = userImage;

                    SafeShowModalWindow(controller);

                    controller.Closed -= OnMethodEditorWindowClosed;
                }
            }

            return value;
        }

        private void OnMethodEditorWindowClosed(object sender, EventArgs e)
        {
            // Returns null when no receiver is registered, and then the close is not reported.
            var notificationReceiver = serviceProvider.GetService<IEditorChangeNotificationReceiver>();

            if (notificationReceiver != null)
            {
                var controller = (MethodListEditorController)sender;

                if (controller != null && controller.UserImage != null)
                {
                    notificationReceiver.NotifyEdited(this, controller.UserImage, controller.IsEdited);
                }
            }
        }
    }
}
