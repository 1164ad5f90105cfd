// Data types of the shop and sign-in web service, as Mono's wsdl tool writes them, with the members the app reads.
namespace flash.yadservice {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlSerializer writes and reads each enum member by its name, so renaming a member changes
    /// the text exchanged with the service, while reordering members only changes the numbers the
    /// app sees after a cast to int.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum activeReport { successful, notRegistered, wrongCode, codeExpired }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum grade { daneshamooz, daneshjoo, saayer }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum field { riazi, tajrobi, ensaani, faniherfeyi, saayer, fani, pezeshki, oloompaaye, olomensaani, honar }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum gender { male, female }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum deviceType { android, ios }

    /// <summary>
    /// Numbering starts at 1, so the later members are 2 to 5, and the default value 0 matches no
    /// member.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public enum edition { aval = 1, dovom, sevom, chaharom, panjom }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class sessionInfo {
        /// <summary>
        /// Each public get/set property maps to a child element of the same name; the setter is
        /// what lets XmlSerializer fill it when reading a response.
        /// </summary>
        public int sessionId { get; set; }
        public string token { get; set; }
        public int userId { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class updateInfo {
        public bool need { get; set; }
        public bool force { get; set; }
        public string message { get; set; }
        public string urlToDownload { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class basket {
        public int id { get; set; }
        public string name { get; set; }
        public bool showAsBanner { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class group {
        public int id { get; set; }
        public string title { get; set; }
        /// <summary>
        /// The bytes travel as base64 text inside the element and arrive here already decoded.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] thumb { get; set; }
        public bool isEndOfChain { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class comment {
        public string name { get; set; }
        public string com { get; set; }
        public int rate { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class pack {
        public int id { get; set; }
        /// <summary>
        /// Element names follow the property names exactly, including case, so Title and
        /// Description must keep their capital letters to match the service's elements.
        /// </summary>
        public string Title { get; set; }
        public string corpName { get; set; }
        public string Description { get; set; }
        public int price { get; set; }
        public edition edition { get; set; }
        /// <summary>
        /// Carried as an xs:dateTime string and parsed into a DateTime.
        /// </summary>
        public DateTime updateDate { get; set; }
        public string groupTitle { get; set; }
        /// <summary>
        /// Unlike comment.rate this is a double, so it can hold fractional values.
        /// </summary>
        public double rate { get; set; }
        public int totalDownload { get; set; }
        public int size { get; set; }
        public int totalCards { get; set; }
        public int sampleCount { get; set; }
        public bool hasPicture { get; set; }
    }
}
