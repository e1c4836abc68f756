/*
 * Opens a file that is dropped on the window or named as the first command-line argument, passing
 * its path to the view model's FileOpen.
 */
using Aglaia.ViewModels;
using System;
using System.Windows;
using MessageBox = System.Windows.MessageBox;

namespace Aglaia.Views;
/// <summary>
/// MainWindow.xaml の相互作用ロジック
/// </summary>
public partial class MainWindow : Window
{
  MainWindowViewModel vm;

  public MainWindow()
  {
    InitializeComponent();
    vm = (MainWindowViewModel)DataContext;
  }

  private void Window_Drop(object sender, DragEventArgs e)
  {
    if (e.Data.GetDataPresent(DataFormats.FileDrop))
    {
      string[] dropFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
      // Only the first of several dropped files is opened.
      vm.FileOpen(dropFiles[0]);
    }
  }

  private void Window_DragOver(object sender, DragEventArgs e)
  {
    if (e.Data.GetDataPresent(DataFormats.FileDrop))
    {
      e.Effects = DragDropEffects.All;
    }
    else
    {
      e.Effects = DragDropEffects.None;
    }
    e.Handled = true;
  }

  private void Window_Loaded(object sender, RoutedEventArgs e)
  {
    string[] args = Environment.GetCommandLineArgs();
    // Element 0 is the program itself, so args[1] is the first argument the user gave.
    if(args.Length > 1)
    {
      vm.FileOpen(args[1]);
    }
  }
}
