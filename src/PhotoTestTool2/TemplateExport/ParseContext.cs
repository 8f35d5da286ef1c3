/*
 * Holds state shared while parsing Photoshop documents: one DocumentParseContext per document,
 * created on first request and reused after that, and a cache of displacement map documents keyed
 * by colour profile. Disposing the context disposes everything it holds.
 */
using Photoshop;
using PhotoTestTool2.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.TemplateExport
{
    public class ParseContext : IDisposable
    {
        public DocumentParseContext GetContextForDocument(Document doc)
        {
            // Documents are matched by Photoshop id with a linear search, so two Document objects
            // with the same id share one context.
            var parseContext = documentContexts.FirstOrDefault(ctx => ctx.Document.id == doc.id);
            if(parseContext == null)
            {
                parseContext = new DocumentParseContext(this, doc);
                documentContexts.Add(parseContext);
            }
            return parseContext;
        }
        
        public TemporaryDocument GetCachedDisplacementMapDoc(PsColorProfileInfoWrapper colorProfile)
        {
            // Returns null when no map is cached for the profile.
            defaultDisplacementMaps.TryGetValue(colorProfile, out var result);
            return result;
        }

        public void CacheDisplacementMapDoc(PsColorProfileInfoWrapper colorProfile, TemporaryDocument doc)
        {
            // Assignment replaces any entry already stored for the profile.
            defaultDisplacementMaps[colorProfile] = doc;
        }

        #region IDisposable Support
        private bool disposed = false;

        private readonly List<DocumentParseContext> documentContexts = new (4);
        private readonly Dictionary<PsColorProfileInfoWrapper, TemporaryDocument> defaultDisplacementMaps = new();

        private void Dispose(bool disposing)
        {
            // Once disposed is set, repeat calls return at once.
            if (disposed)
                return;

            if (disposing)
            {
                // The finally block empties the cache even when one document's Dispose throws.
                if(defaultDisplacementMaps.Count > 0)
                    try
                    {
                        foreach (var doc in defaultDisplacementMaps.Values)
                            doc.Dispose();
                    }
                    finally
                    {
                        defaultDisplacementMaps.Clear();
                    }
                    
                if(documentContexts.Count > 0)
                {
                    foreach (var documentContext in documentContexts)
                        documentContext.Dispose();
                    documentContexts.Clear();
                }
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
