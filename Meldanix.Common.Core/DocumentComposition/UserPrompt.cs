using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class UserPrompt {
        public bool IsRequired { get; set; }
        public long fieldID { get; set; }
        public object promptType { get; set; }
        public object prompt { get; set; }
        public object eform { get; set; }
        public string EncodingWebName { get; set; }
        public long EFormID { get; set; }
        public string promptResult { get; set; }
        public object eformResults { get; set; }
        public bool NewPrompt { get; set; }
        public static object PromptType { get; set; }
    }
}
