/*
 * Keeps all persistent options and high scores as strings in one static collection, loaded from
 * Settings.xml beside the executing assembly. The static constructor reads every child of the
 * root's first child as a key/value pair. Update rewrites the whole file in the same
 * configuration, appSettings, add layout. Each typed getter inserts a default into memory when its
 * key is absent, then parses the string. Each setter stores the new string and calls Update, so
 * every assignment writes the file. Boolean options are stored as True or False, and integer lists
 * as one key per element.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Reflection;

namespace ShootinGallery
{
    public class Settings
    {
		/// <summary>
		/// Strings for every setting. The static constructor fills it, and getters extend it with
		/// defaults.
		/// </summary>
		private static NameValueCollection m_settings;
        /// <summary>
        /// Full path of Settings.xml; Update overwrites this same file.
        /// </summary>
        private static String m_settingsPath;

		static Settings()
		{
            // The file is looked up next to the executing assembly. If it is missing, the static
            // constructor throws, and every later use of Settings then fails with a type
            // initialization error.
            m_settingsPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            m_settingsPath += "\\Settings.xml";

			if (!File.Exists(m_settingsPath))
			{
				throw new System.IO.FileNotFoundException(m_settingsPath + " could not be found.");
			}
			XmlDocument doc = new XmlDocument();
			// With no resolver, external references in the XML are not fetched while loading.
			doc.XmlResolver = null;
			doc.Load(m_settingsPath);
			XmlElement root = doc.DocumentElement;
			// Only the first child of the root is read. Each of its children needs key and value
			// attributes, otherwise indexing Attributes yields null and the loop throws.
			XmlNodeList nodes = root.ChildNodes.Item(0).ChildNodes;

			m_settings = new NameValueCollection();
			for (int i = 0; i < nodes.Count; i++)
			{
                // NameValueCollection.Add appends rather than replaces, so a key listed twice
                // reads back as both values joined by a comma.
                m_settings.Add(nodes.Item(i).Attributes["key"].Value, nodes.Item(i).Attributes["value"].Value);
			}
		}

        public static void Update()
        {
            // Overwrites the file from scratch with the current collection, in the layout the
            // static constructor reads back.
            XmlTextWriter writer = new XmlTextWriter(m_settingsPath, Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("configuration");

            writer.WriteStartElement("appSettings");
            for (int i = 0; i < m_settings.Count; i++)
            {
                writer.WriteStartElement("add");
                writer.WriteStartAttribute("key", String.Empty);
                // WriteRaw copies the stored text into the attribute without escaping. Values
                // therefore round-trip only while they contain no quotes, angle brackets or
                // ampersands.
                writer.WriteRaw(m_settings.GetKey(i));
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("value", String.Empty);
                writer.WriteRaw(m_settings.Get(i));
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.Close();
        }

        public static bool MusicOn
        {
            get
            {
                // A default inserted here lives only in memory until some setter calls Update.
                if (m_settings.Get("MusicOn") == null)
                {
                    m_settings.Set("MusicOn", "False"); //DEFAULT
                }

                // Only the exact string True counts as on. bool.ToString writes True and False, so
                // any other spelling, such as lowercase true, reads as off.
                if (m_settings.Get("MusicOn") != "True")
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Stores the text form and rewrites the file straight away.
                m_settings.Set("MusicOn", value.ToString());
                Update();
            }
        }

        public static bool SoundOn
        {
            get
            {
                if (m_settings.Get("SoundOn") == null)
                {
                    // Off by default, like MusicOn.
                    m_settings.Set("SoundOn", "False"); //DEFAULT
                }

                if (m_settings.Get("SoundOn") != "True")
                {
                    return false;
                }
                return true;
            }
            set
            {
                m_settings.Set("SoundOn", value.ToString());
                Update();
            }
        }

        public static bool BGEnabled
        {
            get
            {
                if (m_settings.Get("BGEnabled") == null)
                {
                    // Background and particles default to on, while music, sound and the FPS
                    // display default to off.
                    m_settings.Set("BGEnabled", "True"); //DEFAULT
                }

                if (m_settings.Get("BGEnabled") != "True")
                {
                    return false;
                }
                return true;
            }
            set
            {
                m_settings.Set("BGEnabled", value.ToString());
                Update();
            }
        }

        public static bool ParticlesEnabled
        {
            get
            {
                if (m_settings.Get("ParticlesEnabled") == null)
                {
                    m_settings.Set("ParticlesEnabled", "True"); //DEFAULT
                }

                if (m_settings.Get("ParticlesEnabled") != "True")
                {
                    return false;
                }
                return true;
            }
            set
            {
                m_settings.Set("ParticlesEnabled", value.ToString());
                Update();
            }
        }

        public static bool FPSEnabled
        {
            get
            {
                if (m_settings.Get("FPSEnabled") == null)
                {
                    // Off by default.
                    m_settings.Set("FPSEnabled", "False"); //DEFAULT
                }

                if (m_settings.Get("FPSEnabled") != "True")
                {
                    return false;
                }
                return true;
            }
            set
            {
                m_settings.Set("FPSEnabled", value.ToString());
                Update();
            }
        }

        /// <summary>
        /// Zeroes all nine three-element score arrays. Each assignment calls Update, so the file is
        /// rewritten nine times.
        /// </summary>
        public static void ResetScores()
        {
            TargetsDownHS30 = new int[]{0, 0, 0};
            TargetsDownHS60 = new int[]{0, 0, 0};
            TargetsDownHS180 = new int[]{0, 0, 0};
            
            TargetsHS30 = new int[]{0, 0, 0};
            TargetsHS60 = new int[]{0, 0, 0};
            TargetsHS180 = new int[]{0, 0, 0};

            LogsHS30 = new int[]{0, 0, 0};
            LogsHS60 = new int[]{0, 0, 0};
            LogsHS180 = new int[]{0, 0, 0};
        }

        /// <summary>
        /// Keys are the base name, then the element number 1 to 3, then 30. Element 0 is stored
        /// under TargetsHS130 and element 2 under TargetsHS330.
        /// </summary>
        public static int[] TargetsHS30
        {
            get
            {
                if (m_settings.Get("TargetsHS130") == null)
                {
                    m_settings.Set("TargetsHS130", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS230") == null)
                {
                    m_settings.Set("TargetsHS230", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS330") == null)
                {
                    m_settings.Set("TargetsHS330", "0"); //DEFAULT
                }

                // int.Parse throws if a stored value is not a plain integer, for example two
                // values joined by a comma from a duplicated key. Each call returns a new array,
                // so changing its elements alters nothing stored until the array is assigned back.
                return new int[] { int.Parse(m_settings.Get("TargetsHS130")),
                    int.Parse(m_settings.Get("TargetsHS230")),
                    int.Parse(m_settings.Get("TargetsHS330")) };
            }
            set
            {
                // The array needs at least three elements; any beyond index 2 are ignored.
                m_settings.Set("TargetsHS130", value[0].ToString());
                m_settings.Set("TargetsHS230", value[1].ToString());
                m_settings.Set("TargetsHS330", value[2].ToString());
                Update();
            }
        }

        /// <summary>
        /// Same scheme with the suffix 60, so element 0 is TargetsHS160.
        /// </summary>
        public static int[] TargetsHS60
        {
            get
            {
                if (m_settings.Get("TargetsHS160") == null)
                {
                    m_settings.Set("TargetsHS160", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS260") == null)
                {
                    m_settings.Set("TargetsHS260", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS360") == null)
                {
                    m_settings.Set("TargetsHS360", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("TargetsHS160")),
                    int.Parse(m_settings.Get("TargetsHS260")),
                    int.Parse(m_settings.Get("TargetsHS360")) };
            }
            set
            {
                m_settings.Set("TargetsHS160", value[0].ToString());
                m_settings.Set("TargetsHS260", value[1].ToString());
                m_settings.Set("TargetsHS360", value[2].ToString());
                Update();
            }
        }

        /// <summary>
        /// With suffix 180 the element digit comes first: element 0 is TargetsHS1180 and element 2
        /// is TargetsHS3180.
        /// </summary>
        public static int[] TargetsHS180
        {
            get
            {
                if (m_settings.Get("TargetsHS1180") == null)
                {
                    m_settings.Set("TargetsHS1180", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS2180") == null)
                {
                    m_settings.Set("TargetsHS2180", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsHS3180") == null)
                {
                    m_settings.Set("TargetsHS3180", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("TargetsHS1180")),
                    int.Parse(m_settings.Get("TargetsHS2180")),
                    int.Parse(m_settings.Get("TargetsHS3180")) };
            }
            set
            {
                m_settings.Set("TargetsHS1180", value[0].ToString());
                m_settings.Set("TargetsHS2180", value[1].ToString());
                m_settings.Set("TargetsHS3180", value[2].ToString());
                Update();
            }
        }

        /// <summary>
        /// The three TargetsDown arrays use the TargetsDownHS prefix with the same element and
        /// duration digits.
        /// </summary>
        public static int[] TargetsDownHS30
        {
            get
            {
                if (m_settings.Get("TargetsDownHS130") == null)
                {
                    m_settings.Set("TargetsDownHS130", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS230") == null)
                {
                    m_settings.Set("TargetsDownHS230", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS330") == null)
                {
                    m_settings.Set("TargetsDownHS330", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("TargetsDownHS130")),
                    int.Parse(m_settings.Get("TargetsDownHS230")),
                    int.Parse(m_settings.Get("TargetsDownHS330")) };
            }
            set
            {
                m_settings.Set("TargetsDownHS130", value[0].ToString());
                m_settings.Set("TargetsDownHS230", value[1].ToString());
                m_settings.Set("TargetsDownHS330", value[2].ToString());
                Update();
            }
        }

        public static int[] TargetsDownHS60
        {
            get
            {
                if (m_settings.Get("TargetsDownHS160") == null)
                {
                    m_settings.Set("TargetsDownHS160", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS260") == null)
                {
                    m_settings.Set("TargetsDownHS260", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS360") == null)
                {
                    m_settings.Set("TargetsDownHS360", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("TargetsDownHS160")),
                    int.Parse(m_settings.Get("TargetsDownHS260")),
                    int.Parse(m_settings.Get("TargetsDownHS360")) };
            }
            set
            {
                m_settings.Set("TargetsDownHS160", value[0].ToString());
                m_settings.Set("TargetsDownHS260", value[1].ToString());
                m_settings.Set("TargetsDownHS360", value[2].ToString());
                Update();
            }
        }

        public static int[] TargetsDownHS180
        {
            get
            {
                if (m_settings.Get("TargetsDownHS1180") == null)
                {
                    m_settings.Set("TargetsDownHS1180", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS2180") == null)
                {
                    m_settings.Set("TargetsDownHS2180", "0"); //DEFAULT
                }
                if (m_settings.Get("TargetsDownHS3180") == null)
                {
                    m_settings.Set("TargetsDownHS3180", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("TargetsDownHS1180")),
                    int.Parse(m_settings.Get("TargetsDownHS2180")),
                    int.Parse(m_settings.Get("TargetsDownHS3180")) };
            }
            set
            {
                m_settings.Set("TargetsDownHS1180", value[0].ToString());
                m_settings.Set("TargetsDownHS2180", value[1].ToString());
                m_settings.Set("TargetsDownHS3180", value[2].ToString());
                Update();
            }
        }

        /// <summary>
        /// The three Logs arrays follow the same scheme under the LogsHS prefix.
        /// </summary>
        public static int[] LogsHS30
        {
            get
            {
                if (m_settings.Get("LogsHS130") == null)
                {
                    m_settings.Set("LogsHS130", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS230") == null)
                {
                    m_settings.Set("LogsHS230", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS330") == null)
                {
                    m_settings.Set("LogsHS330", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("LogsHS130")),
                    int.Parse(m_settings.Get("LogsHS230")),
                    int.Parse(m_settings.Get("LogsHS330")) };
            }
            set
            {
                m_settings.Set("LogsHS130", value[0].ToString());
                m_settings.Set("LogsHS230", value[1].ToString());
                m_settings.Set("LogsHS330", value[2].ToString());
                Update();
            }
        }

        public static int[] LogsHS60
        {
            get
            {
                if (m_settings.Get("LogsHS160") == null)
                {
                    m_settings.Set("LogsHS160", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS260") == null)
                {
                    m_settings.Set("LogsHS260", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS360") == null)
                {
                    m_settings.Set("LogsHS360", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("LogsHS160")),
                    int.Parse(m_settings.Get("LogsHS260")),
                    int.Parse(m_settings.Get("LogsHS360")) };
            }
            set
            {
                m_settings.Set("LogsHS160", value[0].ToString());
                m_settings.Set("LogsHS260", value[1].ToString());
                m_settings.Set("LogsHS360", value[2].ToString());
                Update();
            }
        }

        public static int[] LogsHS180
        {
            get
            {
                if (m_settings.Get("LogsHS1180") == null)
                {
                    m_settings.Set("LogsHS1180", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS2180") == null)
                {
                    m_settings.Set("LogsHS2180", "0"); //DEFAULT
                }
                if (m_settings.Get("LogsHS3180") == null)
                {
                    m_settings.Set("LogsHS3180", "0"); //DEFAULT
                }

                return new int[] { int.Parse(m_settings.Get("LogsHS1180")),
                    int.Parse(m_settings.Get("LogsHS2180")),
                    int.Parse(m_settings.Get("LogsHS3180")) };
            }
            set
            {
                m_settings.Set("LogsHS1180", value[0].ToString());
                m_settings.Set("LogsHS2180", value[1].ToString());
                m_settings.Set("LogsHS3180", value[2].ToString());
                Update();
            }
        }

        /// <summary>
        /// A single integer stored under Difficulty, defaulting to 2 when absent. This property
        /// does not check its range.
        /// </summary>
        public static int Difficulty
        {
            get
            {
                if (m_settings.Get("Difficulty") == null)
                {
                    m_settings.Set("Difficulty", "2"); //DEFAULT
                }

                // Parsed on every read, so a non-numeric stored value throws here.
                return int.Parse(m_settings.Get("Difficulty"));
            }
            set
            {
                m_settings.Set("Difficulty", value.ToString());
                Update();
            }
        }
	}
}
