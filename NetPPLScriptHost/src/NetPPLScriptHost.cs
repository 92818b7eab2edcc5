using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;

namespace NetPPLScriptHost
{
    /// <summary>
    /// Провайдер службы хоста скрипта
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class NetPPLScriptHost
    {
        public NetPPLScriptHost()
        {
        }

        /// <summary>
        /// Возвращает имя локального компьютера
        /// </summary>
        /// <returns>Имя локального компьютера</returns>
        public string GetComputerName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Загружает настойки скрипта из файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Настойки скрипта</returns>
        public ScriptSettings LoadScriptSettings(string fileName)
        {
            // Returns null when the file does not exist.
            ScriptSettings setting = ScriptSettings.Load(fileName);
            return setting;
        }

        /// <summary>
        /// Возвращает символ - разделитель списка, заданный региональными настойками
        /// </summary>
        /// <returns>Символ - разделитель списка</returns>
        public string GetListSeparator()
        {
            // The separator comes from the calling thread's current culture, not the system
            // default.
            return CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }

        /// <summary>
        /// Удаляет из переданной строки все начальные и конечные пробельные символы
        /// </summary>
        /// <param name="str">Строка</param>
        /// <returns>Строка без пробелов</returns>
        public string Trim(string str)
        {
            return str.Trim();
        }
        /// <summary>
        /// Возвращает строковое представление объекта
        /// </summary>
        /// <param name="obj">Объект</param>
        /// <returns>Строковое представление</returns>
        public string String(object obj)
        {
            // A null argument throws NullReferenceException.
            return obj.ToString();
        }
        /// <summary>
        /// Возвращает вещественное с двумя знаками после запятой
        /// </summary>
        /// <param name="str">Строка</param>
        /// <returns>Преобразованная строка</returns>
        public string Float(string str)
        {
            double val = Convert.ToDouble(str);
            return val.ToString("N2");
        }
        /// <summary>
        /// Заменяет все вхождения заданной строки другой строкой.
        /// </summary>
        /// <param name="str">Исходная строка</param>
        /// <param name="strOld">Удаляемая строка</param>
        /// <param name="strNew">Замещающая строка</param>
        /// <returns>Преобразованная строка</returns>
        public string Replace(string str, string strOld, string strNew)
        {
            // An empty strOld throws ArgumentException, and a null str throws
            // NullReferenceException.
            return str.Replace(strOld, strNew);
        }
        /// <summary>
        /// Преобразует строку, содержащую денежную сумму, в число типа double
        /// </summary>
        /// <param name="money">Строка с денежной суммой</param>
        /// <returns>Денежная сумма</returns>
        public double ParseMoney(string money)
        {
            int i;

            // Удаляем из строки все пробелы
            for (i = money.Length - 1; i >= 0; --i)
            {
                if (Char.IsWhiteSpace(money, i))
                {
                    money = money.Remove(i, 1);
                }
            }

            if (money.Length > 0)
            {
                // Удаляем все начальные символы, не являющиеся цифрами
                for (i = 0; i < money.Length; ++i)
                {
                    if (Char.IsDigit(money, i))
                    {
                        break;
                    }
                }
                // i is now the index of the first digit, or Length when there is no digit, so text
                // without digits becomes empty and the method returns NaN.
                money = money.Substring(i);

                if (money.Length > 0)
                {
                    // Удаляем все концевые символы, не являющиеся цифрами
                    for (i = money.Length - 1; i >= 0; --i)
                    {
                        if (Char.IsDigit(money, i))
                        {
                            break;
                        }
                    }
                    if (i >= 0)
                    {
                        money = money.Substring(0, i + 1);
                    }

                    // Определяем позицию первого символа, не являющегося цифрой (с конца)
                    for (i = money.Length - 1; i >= 0; --i)
                    {
                        if (!Char.IsDigit(money, i))
                        {
                            break;
                        }
                    }

                    // Если после символа, не являющегося цифрой, имеется не более двух символов,
                    // полагаем, что этот символ является разделителем целой и дробной частей
                    char sep = (char)0;
                    // The last non-digit counts as the decimal separator only when at most two
                    // digits follow it. For "$1,234.56", '.' has two digits after it, so it is
                    // kept and ',' is dropped, giving 1234.56. For "1.234", three digits follow
                    // '.', so no separator is chosen and the result is 1234. When only digits
                    // remain, i is -1 and sep stays 0.
                    if (i > 0 && ((money.Length - i - 1) <= 2))
                    {
                        sep = money[i];
                    }

                    // Удаляем из строки все символы, не являющиеся цифрами и отделителем целой и дробной частей
                    for (i = money.Length - 1; i >= 0; --i)
                    {
                        // This runs backwards, so removing a character never shifts an index the
                        // loop still has to visit. Every occurrence of sep survives, so "1.2.34"
                        // keeps both dots and Double.Parse throws FormatException.
                        if (!Char.IsDigit(money, i) && money[i] != sep)
                        {
                            money = money.Remove(i, 1);
                        }
                    }

                    // Заменяем отделители целой и дробной частей на стандартный символ
                    if (sep != 0)
                    {
                        money = money.Replace(sep, '.');
                    }
                }
            }

            // Если нужно преобразовать пустую строку, возвращаем значение не число
            if (money.Length == 0)
            {
                return Double.NaN;
            }
            // Преобразуем строку в число
            return Double.Parse(money, NumberFormatInfo.InvariantInfo);
        }
    }

    /// <summary>
    /// Настойки скрипта
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class ScriptSettings : ICloneable
    {
        /// <summary>
        /// Создает объект класса ScriptSettings
        /// </summary>
        public ScriptSettings()
        {
        }

        /// <summary>
        /// Сохраняет настойки скрипта в файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public void Save(string fileName)
        {
            // Save requires an existing file: GetAttributes throws FileNotFoundException
            // otherwise. The read-only flag is cleared first, because StreamWriter cannot open a
            // read-only file for writing.
            FileAttributes attrib = File.GetAttributes(fileName);
            if ((attrib & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                attrib &= (~FileAttributes.ReadOnly);
                File.SetAttributes(fileName, attrib);
            }

            using (StreamWriter sw = new StreamWriter(fileName))
            {
                try
                {
                    System.Xml.Serialization.XmlSerializer serializer =
                        new System.Xml.Serialization.XmlSerializer(typeof(ScriptSettings));
                    serializer.Serialize(sw, this);
                }
                finally
                {
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Загружает настойки скрипта из файла
        /// </summary>
        /// <param name="scriptName">Имя файла</param>
        /// <returns>Настойки скрипта</returns>
        static public ScriptSettings Load(string scriptName)
        {
            ScriptSettings settings = null;
            // A missing file gives null rather than an exception. Errors from reading or
            // deserializing propagate to the caller.
            if (File.Exists(scriptName))
            {
                using (FileStream fs = File.OpenRead(scriptName))
                {
                    try
                    {
                        if (fs != null)
                        {
                            // With XmlResolver set to null, the reader does not fetch external
                            // DTDs or entities referenced by the file.
                            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(fs) { XmlResolver = null })
                            {
                                try
                                {
                                    System.Xml.Serialization.XmlSerializer serializer =
                                        new System.Xml.Serialization.XmlSerializer(typeof(ScriptSettings));
                                    settings = serializer.Deserialize(reader) as ScriptSettings;
                                }
                                finally
                                {
                                    reader.Close();
                                }
                            }
                        }
                    }
                    finally
                    {
                        fs.Close();
                    }
                }
            }
            return settings;
        }
        List<Section> sections = new List<Section>();

        /// <summary>
        /// Массив разделов настроек скрипта
        /// </summary>
        [TypeConverter(typeof(SectionsConverter))]
        public Section[] Sections
        {
            get
            {
                // Returns a new array each time. Adding or replacing elements in it leaves the
                // list alone, but the Section objects themselves are shared.
                return sections.ToArray();
            }
            set
            {
                // Assigning null leaves the settings with no sections. XmlSerializer also uses
                // this setter on load.
                sections.Clear();
                if (value != null)
                {
                    sections.AddRange(value);
                }
            }
        }
        /// <summary>
        /// Возвращает количество разделов
        /// </summary>
        [Browsable(false)]
        public int SectionsCount
        {
            get { return sections.Count; }
        }
        /// <summary>
        /// Возвращает раздел по его индексу
        /// </summary>
        /// <param name="index">Индекс</param>
        /// <returns>Раздел</returns>
        public Section GetSection(int index)
        {
            Section section = null;
            // An index at or past Count gives null, while a negative index throws
            // ArgumentOutOfRangeException from the list indexer.
            if (index < sections.Count)
            {
                section = sections[index];
            }
            return section;
        }
        /// <summary>
        /// Возвращает первый раздел, содержащий параметр с указанным именем и значением
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        /// <returns>Раздел</returns>
        public Section GetSectionByParam(string name, object value)
        {
            for (int i = 0; i < sections.Count; ++i)
            {
                object paramValue = sections[i].GetParam(name);
                if (paramValue != null)
                {
                    // A match needs both values to be the same one of these four types, so int 1
                    // never matches double 1.0 and a null value never matches. Strings are
                    // compared case-sensitively and ordinally, and a double NaN never matches.
                    if (paramValue is int && value is int)
                    {
                        if ((int)paramValue == (int)value)
                        {
                            return sections[i];
                        }
                    }
                    else if (paramValue is bool && value is bool)
                    {
                        if ((bool)paramValue == (bool)value)
                        {
                            return sections[i];
                        }
                    }
                    else if (paramValue is string && value is string)
                    {
                        if ((string)paramValue == (string)value)
                        {
                            return sections[i];
                        }
                    }
                    else if (paramValue is double && value is double)
                    {
                        if ((double)paramValue == (double)value)
                        {
                            return sections[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Создает копию объекта
        /// </summary>
        /// <returns>Копия объекта</returns>
        public object Clone()
        {
            ScriptSettings settings = null;
            // The copy is made by an XML round trip. Only what XmlSerializer writes through the
            // public properties is copied, and Param values of types other than the registered
            // ones or ComPoint may fail to serialize.
            using (MemoryStream memory = new MemoryStream())
            {
                try
                {
                    using (StreamWriter writer = new StreamWriter(memory))
                    {
                        try
                        {
                            System.Xml.Serialization.XmlSerializer serializer =
                                new System.Xml.Serialization.XmlSerializer(typeof(ScriptSettings));
                            serializer.Serialize(writer, this);

                            // The stream is rewound so the reader starts at the beginning of the
                            // XML just written.
                            memory.Position = 0;

                            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(memory))
                            {
                                try
                                {
                                    settings = serializer.Deserialize(reader) as ScriptSettings;
                                }
                                finally
                                {
                                    reader.Close();
                                }
                            }
                        }
                        finally
                        {
                            writer.Close();
                        }
                    }
                }
                finally
                {
                    memory.Close();
                }
            }
            // This is null if deserialization produced something other than ScriptSettings.
            return settings;
        }
    }
    /// <summary>
    /// Раздел настроек скрипта
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class Section
    {
        /// <summary>
        /// Создает объект класса Section
        /// </summary>
        public Section()
        {
        }

        public override string ToString()
        {
            // The grid and list displays show the section by its name.
            return name;
        }
        /// <summary>
        /// Нужно ли писать "#", вначале строки
        /// </summary>
        [XmlAttribute]
        public bool Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        /// <summary>
        /// Имя раздела
        /// </summary>
        private string name  = "EmptySection";
        private bool comment = false;
        /// <summary>
        /// Параметры раздела
        /// </summary>
        private Dictionary<string, object> parametrs = new Dictionary<string, object>();
        /// <summary>
        /// Массив параметров раздела
        /// </summary>
        [TypeConverter(typeof(ParamsConverter))]
        public Param[] Params
        {
            // The order follows the dictionary's enumeration order. Each call builds new Param
            // objects, so editing an element of the returned array does not change this section.
            get
            {
                List<Param> parametrsList = new List<Param>();
                Dictionary<string, object>.Enumerator enu = parametrs.GetEnumerator();
                while (enu.MoveNext())
                {
                    KeyValuePair<string, object> kvp = enu.Current;
                    parametrsList.Add(new Param(kvp.Key, kvp.Value));
                }
                return parametrsList.ToArray();
            }
            set
            {
                parametrs.Clear();
                if (value != null)
                {
                    for (int i = 0; i < value.Length; ++i)
                    {
                        Param param = value[i];
                        // When names repeat, the first Param wins and later ones are dropped. A
                        // Param whose Name is null makes ContainsKey throw ArgumentNullException.
                        if (!parametrs.ContainsKey(param.Name))
                        {
                            parametrs.Add(param.Name, param.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Имя раздела
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Устанавливает значение параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        public void SetParam(string name, object value)
        {
            if (!parametrs.ContainsKey(name))
            {
                parametrs.Add(name, value);
            }
            else
            {
                parametrs[name] = value;
            }
        }
        /// <summary>
        /// Количество параметров раздела
        /// </summary>
        [Browsable(false)]
        public int ParamsCount
        {
            get { return parametrs.Count; }
        }
        /// <summary>
        /// Возвращает значение параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <returns>Значение параметра</returns>
        public object GetParam(string name)
        {
            // Returns null both for a missing name and for a stored null value. IsParamExists
            // tells them apart.
            object value = null;
            if (parametrs.ContainsKey(name))
            {
                value = parametrs[name];
            }
            return value;
        }
        /// <summary>
        /// Проверяет существование параметра с заданным именем
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <returns>True - параметр существует, False - не существует.</returns>
        public bool IsParamExists(string name)
        {
            return parametrs.ContainsKey(name);
        }
    }
    /// <summary>
    /// Параметр scriptConfig.ini. Point
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ComPoint
    {
        /// <summary>
        /// Создает объект класса ComPoint
        /// </summary>
        public ComPoint()
        {
        }

        /// <summary>
        /// Point is a struct, so X and Y are stored in this object itself.
        /// </summary>
        private System.Drawing.Point point = new System.Drawing.Point();

        /// <summary>
        /// Создает объект класса ComPoint
        /// </summary>
        /// <param name="x">Координата x</param>
        /// <param name="y">Координата y</param>
        public ComPoint(int x, int y)
        {
            point.X = x;
            point.Y = y;
        }
        /// <summary>
        /// Координата x
        /// </summary>
        public int X
        {
            get { return point.X; }
            set { point.X = value; }
        }
        /// <summary>
        /// Координата y
        /// </summary>
        public int Y
        {
            get { return point.Y; }
            set { point.Y = value; }
        }

        /// <summary>
        /// Возвращает строковое представление объекта
        /// </summary>
        /// <returns>Строковое представление объекта</returns>
        public override string ToString()
        {
            // The "x; y" form is the one ValueTypeConverter.ConvertFrom parses back into a
            // ComPoint.
            return point.X + "; " + point.Y;
        }
    }
    /// <summary>
    /// Параметр scriptConfig.ini
    /// </summary>
    [XmlInclude(typeof(ComPoint))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class Param
    {
        /// <summary>
        /// Создает объект класса Param
        /// </summary>
        public Param()
        {
        }
        /// <summary>
        /// Создает объект класса Param
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        public Param(string name, object value)
        {
            this.name = name;
            this.value = value;
        }


        private string name = string.Empty;
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Значение параметра
        /// </summary>
        private object value = string.Empty;
        /// <summary>
        /// Значение параметра
        /// </summary>
        [TypeConverter(typeof(ValueTypeConverter))]
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        /// <summary>
        /// Тип параметра
        /// </summary>
        [TypeConverter(typeof(ParamTypeConverter))]
        [XmlIgnore]
        [DisplayName("Type")]
        public string ParamType
        {
            get
            {
                // A null Value throws here. A type that is not registered shows its full name,
                // e.g. "System.Boolean".
                Type t = this.value.GetType();
                string type = ParamTypes.Instance.GetKey(t);
                if (string.IsNullOrEmpty(type))
                {
                    type = t.ToString();
                }
                return type;
            }
            set
            {
                ParamTypes types = ParamTypes.Instance;
                if (types.ContainsKey(value))
                {
                    Type t = types[value];
                    // string has no parameterless constructor, so it is built from an empty char
                    // array, giving "". Other registered types get their default: 0, 0.0 or
                    // ComPoint(0, 0). Names that are not registered are ignored. Any change
                    // replaces the current value.
                    if (value.Equals(types.GetKey(typeof(string))))
                    {
                        this.value = Activator.CreateInstance(t, new Char[] {});
                    }
                    else
                    {
                        this.value = Activator.CreateInstance(t);
                    }
                }
            }
        }
    }

    /* Converters
    */
    /// <summary>
    /// Конвертер параметров раздела настроек скрипта Section
    /// </summary>
    class ParamsConverter : TypeConverter
    {
        /// <summary>
        /// Конвертирует массив параметров раздела в строку типа Params...
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="culture">Культура</param>
        /// <param name="value">Значение свойстсва</param>
        /// <param name="destType">Тип, в который нужно конвертировать</param>
        /// <returns>Строка типа Params...</returns>
        public override object ConvertTo(ITypeDescriptorContext context
            , CultureInfo culture, object value, Type destType)
        {
            // The grid shows fixed text instead of the array contents. destType is not checked.
            return "<Params...>";
        }
    }
    /// <summary>
    /// Конвертер разделов настроек скрипта ScriptSettings
    /// </summary>
    class SectionsConverter : TypeConverter
    {
        /// <summary>
        /// Конвертирует массив разделов настроек скрипта в строку типа Sections...
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="culture">Культура</param>
        /// <param name="value">Значение свойстсва</param>
        /// <param name="destType">Тип, в который нужно конвертировать</param>
        /// <returns>Строка типа Sections...</returns>
        public override object ConvertTo(ITypeDescriptorContext context
            , CultureInfo culture, object value, Type destType)
        {
            return "<Sections...>";
        }
    }
    /// <summary>
    /// Конвертер значения параметра
    /// </summary>
    class ValueTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Возвращает, можно ли выполнить преобразование из данного типа
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>True - можно выполнить преобразование, False - нельзя</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type destType)
        {
            return true;
        }
        /// <summary>
        /// Возвращает, можно ли выполнить преобразование в другой заданный тип.
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>True - можно выполнить преобразование, False - нельзя</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return true;
        }
        /// <summary>
        /// Выполняет преобразование из заданного значения в тип значения данного преобразователя. 
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="culture">Культура</param>
        /// <param name="value">Значение</param>
        /// <returns>Преобразованное значение</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object obj = null;

            if (value is string)
            {
                Param param = context.Instance as Param;
                if (param != null)
                {
                    // The parser is chosen from the runtime type of the current value, not from
                    // the text. DeclaredOnly limits it to a Parse(string) that the type itself
                    // declares. int and double use their culture-dependent Parse, and string and
                    // ComPoint have none.
                    Type t = param.Value.GetType();
                    string strValue = value.ToString();
                    MethodInfo method = t.GetMethod(@"Parse",
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly,
                        null, new Type[] { typeof(string) }, null);
                    if (method != null)
                    {
                        try
                        {
                            obj = method.Invoke(null, new object[] { strValue });
                        }
                        catch (TargetInvocationException e)
                        {
                            // A parse failure is passed on, so the grid refuses the text and the
                            // value keeps its type.
                            throw e.InnerException;
                        }
                    }
                    else if (t == typeof(ComPoint))
                    {
                        // Text without ';', or with a part that is not an integer, yields
                        // ComPoint(0, 0). "3; 4" parses back to (3, 4) because int.TryParse
                        // accepts leading white space, which makes this the inverse of
                        // ComPoint.ToString.
                        int x = 0;
                        int y = 0;
                        obj = new ComPoint(x, y);
                        int separatorPosition = strValue.IndexOf(";");
                        if (separatorPosition != -1)
                        {
                            bool res = true;
                            res = res && int.TryParse(strValue.Substring(0, separatorPosition), out x);
                            res = res && int.TryParse(strValue.Substring(separatorPosition+1), out y);
                            if (res)
                            {
                                obj = new ComPoint(x, y);
                            }
                        }
                    }
                    else
                    {
                        obj = strValue;
                    }
                }
                // When the grid object is not a Param, the result is null.
                return obj;
            }
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Выполняет преобразование из типа значения данного преобразователя в заданный тип назначения. 
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="culture">Культура</param>
        /// <param name="value">Значение</param>
        /// <param name="destType">Тип, в который нужно конвертировать</param>
        /// <returns>Преобразованное значение</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture
            , object value, Type destType)
        {
            if (destType == typeof(string) && value != null)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    /// <summary>
    /// Конвертер типов значения параметра
    /// </summary>
    class ParamTypeConverter : StringConverter
    {
        /// <summary>
        /// Возвращает, поддерживается ли для этого преобразователя стандартный набор значений, 
        /// которые могут использоваться для выбора из списка.
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>True</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Возвращает, является ли список стандартных значений исчерпывающим. 
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>True</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // An exclusive list makes the grid offer only the registered type names in a
            // drop-down, with no free text.
            return true;
        }
        /// <summary>
        /// Возвращает набор стандартных значений, поддерживаемых этим преобразователем.
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>Набор стандартных значений</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> types = new List<string>(ParamTypes.Instance.Keys);
            StandardValuesCollection typesValues = new StandardValuesCollection(types);
            return typesValues;
        }
    }
    /// <summary>
    /// Типы параметров
    /// </summary>
    class ParamTypes : Dictionary<string, Type>
    {
        /// <summary>
        /// Created by the static initializer, so all Param objects share one registry.
        /// </summary>
        private static ParamTypes instance = new ParamTypes();
        /// <summary>
        /// Создает объект класса ParamTypes
        /// </summary>
        private ParamTypes()
        {
            Add("String", typeof(string));
            Add("Double", typeof(double));
            Add("Integer", typeof(int));
            Add("Point", typeof(ComPoint));
        }

        /// <summary>
        /// Возвращает ключ по типу
        /// </summary>
        /// <param name="type">Тип</param>
        /// <returns>Ключ или пустая строка</returns>
        public string GetKey(Type type)
        {
            string key = string.Empty;
            // Checking ContainsValue first guarantees the loop below stops on the matching pair,
            // so enu.Current holds that pair afterwards. A type that is not registered gives an
            // empty string, which ParamType checks for.
            if (ContainsValue(type))
            {
                Dictionary<string, Type>.Enumerator enu = this.GetEnumerator();
                KeyValuePair<string, Type> kvp;
                do 
                {
                    if (!enu.MoveNext())
                    {
                        break;
                    }
                    kvp = enu.Current;
                }
                while (kvp.Value != type);
                key = enu.Current.Key;
            }
            return key;
        }
        /// <summary>
        /// Экземпляр класса ParamTypes
        /// </summary>
        public static ParamTypes Instance
        {
            get{return instance;}
        }
    }
}
