namespace PrideMex.Hosting {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:x-talrotro-com:SmartClientBigMessages")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:x-talrotro-com:SmartClientBigMessages", IsNullable=false)]
    public class DataMessage {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("CreateCustomStudy", typeof(CreateCustomStudy))]
        [System.Xml.Serialization.XmlElementAttribute("CreateInPanel", typeof(CreateInPanel))]
        [System.Xml.Serialization.XmlElementAttribute("CreateOutOfPanel", typeof(CreateOutOfPanel))]
        [System.Xml.Serialization.XmlElementAttribute("SendProperty", typeof(SmartClientProperty))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        public void FromXml(string xml) {
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(xml));
            reader.XmlResolver = null;
            reader.MoveToContent();
            reader.ReadStartElement("DataMessage");
            reader.MoveToContent();
            if (reader.LocalName == "CreateInPanel")
                this.Item = ReadCreateInPanel(reader);
            else
                this.Item = ReadCreateOutOfPanel(reader);
            reader.ReadEndElement();
        }

        static CreateInPanel ReadCreateInPanel(System.Xml.XmlTextReader reader) {
            CreateInPanel msg = new CreateInPanel();
            reader.ReadStartElement("CreateInPanel");
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                reader.MoveToContent();
                if (reader.NodeType == System.Xml.XmlNodeType.Element) {
                    switch (reader.LocalName) {
                    case "TargetingInfo":
                        msg.TargetingInfo = ReadTargetingInfo(reader);
                        continue;
                    case "IsSharedDomain":
                        msg.IsSharedDomain = System.Xml.XmlConvert.ToBoolean(reader.ReadElementString());
                        continue;
                    case "Luw":
                        msg.Luw = System.Xml.XmlConvert.ToInt32(reader.ReadElementString());
                        continue;
                    case "Parsekeyable1":
                        msg.Parsekeyable1 = reader.ReadElementString();
                        continue;
                    case "Parsekeyable2":
                        msg.Parsekeyable2 = reader.ReadElementString();
                        continue;
                    case "IsLaunchpad":
                        msg.IsLaunchpad = System.Xml.XmlConvert.ToBoolean(reader.ReadElementString());
                        continue;
                    case "WidgetId":
                        msg.WidgetId = reader.ReadElementString();
                        continue;
                    case "Properties":
                        msg.Properties = ReadProperties(reader);
                        continue;
                    }

                    var name = reader.LocalName;
                    var xml = reader.ReadElementString();
                    Util.Logger.WriteLine(Util.LoggingLevels.Warn, "DataMessage.ReadCreateInPanel - Unexpected element '{0}', value='{1}', line:{2}, linePosition:{3}",
                        name, xml, reader.LineNumber, reader.LinePosition);
                }
            }
            reader.ReadEndElement();
            return msg;
        }

        static SmartClientProperty[] ReadProperties(System.Xml.XmlTextReader reader) {
            var properties = new System.Collections.Generic.List<SmartClientProperty>();
            if (reader.IsEmptyElement) {
                reader.Read();
                return properties.ToArray();
            }
            reader.ReadStartElement("Properties");
            while (reader.MoveToContent() == System.Xml.XmlNodeType.Element) {
                SmartClientProperty property = new SmartClientProperty();
                reader.ReadStartElement("Property");
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element) {
                    if (reader.LocalName == "Name")
                        property.Name = reader.ReadElementString();
                    else if (reader.LocalName == "Value")
                        property.Value = reader.ReadElementString();
                    else
                        reader.Skip();
                }
                reader.ReadEndElement();
                properties.Add(property);
            }
            reader.ReadEndElement();
            return properties.ToArray();
        }

        static CreateOutOfPanel ReadCreateOutOfPanel(System.Xml.XmlTextReader reader) {
            CreateOutOfPanel msg = new CreateOutOfPanel();
            reader.ReadStartElement("CreateOutOfPanel");
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                reader.MoveToContent();
                if (reader.NodeType == System.Xml.XmlNodeType.Element) {
                    switch (reader.LocalName) {
					case "TargetingInfo":
                        msg.TargetingInfo = ReadTargetingInfo(reader);
                        continue;
                    case "Language":
                        msg.Language = System.Xml.XmlConvert.ToInt32(reader.ReadElementString());
                        continue;
                    case "Parsekeyable1":
                        msg.Parsekeyable1 = reader.ReadElementString();
                        continue;
                    case "Parsekeyable2":
                        msg.Parsekeyable2 = reader.ReadElementString();
                        continue;
                    case "ApplicationFeatures":
                        msg.ApplicationFeatures = reader.ReadElementString();
                        continue;
                    case "PanelNumber":
                        msg.PanelNumber = System.Xml.XmlConvert.ToInt32(reader.ReadElementString());
                        continue;
                    case "StartupOptions":
                        msg.StartupOptions = reader.ReadElementString();
                        continue;
                    case "VersionStartupOptions":
                        msg.VersionStartupOptions = reader.ReadElementString();
                        continue;
                    case "ProgId":
                        if (msg.TargetingInfo == null)
                            msg.TargetingInfo = new TargetingInfo();
                        msg.TargetingInfo.ProgId = reader.ReadElementString();
                        continue;
                    case "Versions":
                        if (msg.TargetingInfo == null)
                            msg.TargetingInfo = new TargetingInfo();
                        msg.TargetingInfo.Versions = reader.ReadElementString();
                        continue;
                    case "Mnemonic":
                        if (msg.TargetingInfo == null)
                            msg.TargetingInfo = new TargetingInfo();
                        msg.TargetingInfo.Mnemonic = reader.ReadElementString();
                        continue;
                    case "Tails":
                        if (msg.TargetingInfo == null)
                            msg.TargetingInfo = new TargetingInfo();
                        msg.TargetingInfo.Tails = reader.ReadElementString();
                        continue;
                    }

                    var name = reader.LocalName;
                    var xml = reader.ReadOuterXml();
                    Util.Logger.WriteLine(Util.LoggingLevels.Warn, "DataMessage.ReadCreateOutOfPanel- Unexpected element '{0}', value='{1}', line:{2}, linePosition:{3}",
                        name, xml, reader.LineNumber, reader.LinePosition);
                }
            }
            reader.ReadEndElement();
            return msg;
        }

        static TargetingInfo ReadTargetingInfo(System.Xml.XmlTextReader reader) {
            TargetingInfo msg = new TargetingInfo();
            reader.ReadStartElement("TargetingInfo");
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                reader.MoveToContent();
                if (reader.NodeType == System.Xml.XmlNodeType.Element) {
                    switch (reader.LocalName) {
                    case "ProgId":
                        msg.ProgId = reader.ReadElementString();
                        continue;
                    case "Versions":
                        msg.Versions = reader.ReadElementString();
                        continue;
                    case "Mnemonic":
                        msg.Mnemonic = reader.ReadElementString();
                        continue;
                    case "Tails":
                        msg.Tails = reader.ReadElementString();
                        continue;
                    }

                    var name = reader.LocalName;
                    var xml = reader.ReadElementString();
                    Util.Logger.WriteLine(Util.LoggingLevels.Warn, "DataMessage.ReadTargetingInfo - Unexpected element '{0}', value='{1}', line:{2}, linePosition:{3}",
                        name, xml, reader.LineNumber, reader.LinePosition);
                }
            }
            reader.ReadEndElement();
            return msg;
        }
    }
}
