namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form view is written from: the form instance, the user it is written for, the
    /// repository the form came from, and the template secured for that user. An image view also
    /// gets the temp storage and folder it writes the form's images to, so that a browser reading
    /// the written file from that folder finds them.
    /// </summary>
    public class FormContext
    {
        public FormContext(FormInstance instance, IUser user, IUnityFormRepository repository, SecuredTemplate securedTemplate)
            : this(instance, user, repository, securedTemplate, null, null)
        {
        }

        public FormContext(FormInstance instance, IUser user, IUnityFormRepository repository, SecuredTemplate securedTemplate,
            TempFileStorage tempFileStorage, string tempFilePath)
        {
            Instance = instance;
            User = user;
            Repository = repository;
            SecuredTemplate = securedTemplate;
            TempFileStorage = tempFileStorage;
            TempFilePath = tempFilePath;
        }

        public FormInstance Instance { get; private set; }

        public IUser User { get; private set; }

        public IUnityFormRepository Repository { get; private set; }

        /// <summary>The template as the user may see it: only the controls visible to the user.</summary>
        public SecuredTemplate SecuredTemplate { get; private set; }

        /// <summary>Where an image view writes the form's images; null for the other views.</summary>
        public TempFileStorage TempFileStorage { get; private set; }

        /// <summary>The folder the image view's files go to; null for the default temp folder.</summary>
        public string TempFilePath { get; private set; }
    }
}
