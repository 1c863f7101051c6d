namespace FenviLia {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Exceptions {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Exceptions() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenviLia.Exceptions", typeof(Exceptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный файл конфигурации не является файлом FenviLia или не был проверен..
        /// </summary>
        internal static string ConfigurationFileValidationFailed {
            get {
                return ResourceManager.GetString("ConfigurationFileValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден подходящий конвертер для типа: {0}.
        /// </summary>
        internal static string ConverterForTypeNotFound {
            get {
                return ResourceManager.GetString("ConverterForTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка при доступе к реестру. {0}.
        /// </summary>
        internal static string ErorrReadingRegistry {
            get {
                return ResourceManager.GetString("ErorrReadingRegistry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Типы с индексаторами не поддерживаются..
        /// </summary>
        internal static string IndexersArNotSopported {
            get {
                return ResourceManager.GetString("IndexersArNotSopported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя ошибка. Типы не равны..
        /// </summary>
        internal static string InternalErrorTypesNotEquals {
            get {
                return ResourceManager.GetString("InternalErrorTypesNotEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задано недопустимое значение..
        /// </summary>
        internal static string NotValidValue {
            get {
                return ResourceManager.GetString("NotValidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В SettingsSchemaAttribute свойство {0} определено более одного раза..
        /// </summary>
        internal static string PropertyDefinedDoubleTimes {
            get {
                return ResourceManager.GetString("PropertyDefinedDoubleTimes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойство {0}, определенное в SettingsShemaAtrribute не было найдено.
        /// </summary>
        internal static string PropertyDefinedInSchemaNotFound {
            get {
                return ResourceManager.GetString("PropertyDefinedInSchemaNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение свойства не может быть вычислено. Отсутствует метод доступа чтения..
        /// </summary>
        internal static string PropertyMustHaveGetAccessor {
            get {
                return ResourceManager.GetString("PropertyMustHaveGetAccessor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение свойства не может быть вычислено. Отсутствует метод доступа записи..
        /// </summary>
        internal static string PropertyMustHaveSetAccessor {
            get {
                return ResourceManager.GetString("PropertyMustHaveSetAccessor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка {0}, определенная в схеме уже существует контексте.
        /// </summary>
        internal static string SettingAlreadyExists {
            get {
                return ResourceManager.GetString("SettingAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка не прошла для {0}..
        /// </summary>
        internal static string ValidatorFailed {
            get {
                return ResourceManager.GetString("ValidatorFailed", resourceCulture);
            }
        }
    }
}
