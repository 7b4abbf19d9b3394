// Stand-in for the WECPOFLogic assembly (the tabbed interface that runs a model), which can't be had
// here: a main menu with one item for each class of the running model, and a tab for each item clicked.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using EcoSpaceGenericx;

namespace WECPOFLogic
{
    public class WECPOFSkinHandling
    {
        public string PathToStyles { get; set; }

        /// <summary>Loads the styles file that PathToStyles names into the target's resources.</summary>
        public void ResourceDictionaryTargetForStyles(FrameworkElement target)
        {
            if (string.IsNullOrEmpty(PathToStyles))
                return;
            using (FileStream styles = File.OpenRead(PathToStyles))
                target.Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(styles));
        }
    }

    public class WECPOFTabBased : UserControl
    {
        public Menu MainMenu { get; } = new Menu();
        public WECPOFSkinHandling WECPOFSkinHandling { get; } = new WECPOFSkinHandling();
        readonly TabControl _tabs = new TabControl();

        public WECPOFTabBased()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(MainMenu, Dock.Top);
            panel.Children.Add(MainMenu);
            panel.Children.Add(_tabs);
            Content = panel;
        }

        /// <summary>Opens a tab for the class of each main-menu item clicked; the items that
        /// menuHandling put into MainMenu carry all it needs.</summary>
        public void InstallMenuHandling(MenuHandling menuHandling)
        {
            MainMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                string className = (string)((MenuItem)e.OriginalSource).Header;
                _tabs.SelectedIndex = _tabs.Items.Add(new TabItem { Header = className, Content = new TextBlock { Text = className } });
            }));
        }
    }

    public class MenuHandling
    {
        readonly RunningModelEcoSpaceBase _ecoSpace;

        public MenuHandling(RunningModelEcoSpaceBase ecoSpace)
        {
            _ecoSpace = ecoSpace;
        }

        /// <summary>Puts one item for each class of the running model into the menu; the hosts that
        /// Page1 also hands in are not needed by this stand-in.</summary>
        public void InitMainMenu(Menu mainMenu, params FrameworkElement[] hosts)
        {
            mainMenu.Items.Clear();
            foreach (string className in _ecoSpace.ModelLayer.ClassNames)
                mainMenu.Items.Add(new MenuItem { Header = className });
        }
    }
}
