using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.DocumentComposition {
    public class UserPrompt {
        /// <summary>
        /// How the user answers a prompt: a plain text answer, or an HTML form (E-Form) whose
        /// fields come back in <see cref="eformResults"/>.
        /// </summary>
        public enum PromptType {
            Text = 0,
            Html = 1
        }

        public bool IsRequired { get; set; }
        public long fieldID { get; set; }
        public PromptType promptType { get; set; }
        public string prompt { get; set; }
        public string eform { get; set; }
        public string EncodingWebName { get; set; }
        public long EFormID { get; set; }
        public string promptResult { get; set; }
        public Dictionary<string, string> eformResults { get; set; }
        public bool NewPrompt { get; set; }
    }
}
