/*
 * Gives the process one place to choose how image-processing data-access objects are created.
 * Callers may install their own factory, and otherwise GetService falls back to a default factory
 * that builds ImageProcessingConfigDataAccess for a session.
 */
using FenteLor;
using System;

namespace Meldanix.Core.ImageProcessing.Data
{
    public class ImageProcessingConfigDataAccessRegistry
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the single instance on first access, and only
        /// once even under concurrent reads.
        /// </summary>
        private static Lazy<ImageProcessingConfigDataAccessRegistry> _instance = new Lazy<ImageProcessingConfigDataAccessRegistry>(() =>
            {
                return new ImageProcessingConfigDataAccessRegistry();
            });

        private IImageProcessingConfigDataAccessFactory _factory;

        public static ImageProcessingConfigDataAccessRegistry Instance { get { return _instance.Value; } }

        private ImageProcessingConfigDataAccessRegistry()
        { }

        public void InitializeFactory(IImageProcessingConfigDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IImageProcessingConfigDataAccessFactory GetService()
        {
            // A null factory, whether never set or reset to null, yields a fresh default factory
            // on every call.
            return _factory ?? new ImageProcessingConfigDataAccessFactory();
        }
    }

    internal class ImageProcessingConfigDataAccessFactory : IImageProcessingConfigDataAccessFactory
    {
        public IImageProcessingConfigDataAccess Create(Session session)
        {
            return new ImageProcessingConfigDataAccess(session);
        }
    }   
}
