// Stand-in for the instrument SDK (see README). The target configuration factory and its control
// builders do their real work: one editing control per setting of the target, writing back to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brimeto.Ssi.Components.ControlBuilder;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.Components.ControlBuilder
{
  /// <summary>Builds the control that shows, and unless read-only edits, one setting.</summary>
  public interface IControlBuilder
  {
    bool ReadOnly { get; set; }
    object BuildControl();
  }

  public interface IControlBuilderFactory
  {
    IControlBuilder CreateControlBuilder(object owner, PropertyInfo property);
  }
}

namespace Brimeto.Ssi.Components.ControlBuilder.CE
{
  /// <summary>
  /// Builds Windows Forms controls: a drop-down list for an enum, a check box for a flag and a
  /// text box for anything else. An edit is written to the owner at once; a value the owner
  /// refuses is replaced by the value it holds.
  /// </summary>
  public class CEControlBuilderFactory : IControlBuilderFactory
  {
    public IControlBuilder CreateControlBuilder(object owner, PropertyInfo property)
    {
      return new PropertyControlBuilder(owner, property);
    }

    private sealed class PropertyControlBuilder : IControlBuilder
    {
      private readonly object _owner;
      private readonly PropertyInfo _property;

      public PropertyControlBuilder(object owner, PropertyInfo property)
      {
        _owner = owner;
        _property = property;
        ReadOnly = property.GetSetMethod() == null;
      }

      public bool ReadOnly { get; set; }

      private object Value
      {
        get { return _property.GetValue(_owner, null); }
      }

      public object BuildControl()
      {
        var type = _property.PropertyType;
        if (type.IsEnum)
        {
          var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = !ReadOnly };
          comboBox.Items.AddRange(Enum.GetValues(type).Cast<object>().ToArray());
          comboBox.SelectedItem = Value;
          comboBox.SelectedIndexChanged += (s, e) => Write(() => comboBox.SelectedItem, () => comboBox.SelectedItem = Value);
          return comboBox;
        }
        if (type == typeof(bool))
        {
          var checkBox = new CheckBox { Checked = (bool)Value, Enabled = !ReadOnly };
          checkBox.CheckedChanged += (s, e) => Write(() => checkBox.Checked, () => checkBox.Checked = (bool)Value);
          return checkBox;
        }
        var textBox = new TextBox { Text = Format(Value), ReadOnly = ReadOnly };
        textBox.Validated += (s, e) => Write(() => Convert.ChangeType(textBox.Text, type, CultureInfo.CurrentCulture),
                                             () => textBox.Text = Format(Value));
        return textBox;
      }

      private static string Format(object value)
      {
        return Convert.ToString(value, CultureInfo.CurrentCulture);
      }

      /// <summary>Writes the edited value; text that does not convert, or a value the owner refuses,
      /// puts the owner's value back in the control.</summary>
      private void Write(Func<object> edited, Action restore)
      {
        if (ReadOnly)
          return;
        try
        {
          var value = edited();
          if (!Equals(value, Value))
            _property.SetValue(_owner, value, null);
        }
        catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException
                                   || ex is TargetInvocationException)
        {
          restore();
        }
      }
    }
  }
}

namespace Brimeto.Ssi.Components.TargetConfiguration
{
  public interface ITargetConfigurationItem
  {
    string Text { get; }
    IControlBuilder ControlBuilder { get; }
  }

  public interface ITargetConfigurationGroup
  {
    IEnumerable<ITargetConfigurationItem> Items { get; }
  }

  public interface ITargetConfigurationFactory
  {
    IEnumerable<ITargetConfigurationGroup> CreateConfigurationGroups(ITarget target, IControlBuilderFactory factory);
  }

  /// <summary>
  /// Groups the target's public settings by the interface or class that declares them, one item
  /// per setting; settings without a setter come read-only.
  /// </summary>
  public class TargetConfigurationFactory : ITargetConfigurationFactory
  {
    public IEnumerable<ITargetConfigurationGroup> CreateConfigurationGroups(ITarget target, IControlBuilderFactory factory)
    {
      if (target == null)
        throw new ArgumentNullException("target");
      return target.GetType()
                   .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                   .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                   .GroupBy(p => p.DeclaringType)
                   .Select(g => (ITargetConfigurationGroup)new Group(
                     g.Select(p => (ITargetConfigurationItem)new Item(Words(p.Name), factory.CreateControlBuilder(target, p)))
                      .ToArray()))
                   .ToArray();
    }

    /// <summary>"PrismConstant" gives "Prism constant".</summary>
    private static string Words(string name)
    {
      return string.Concat(name.Select((c, i) => i > 0 && char.IsUpper(c) ? " " + char.ToLowerInvariant(c) : c.ToString()));
    }

    private sealed class Group : ITargetConfigurationGroup
    {
      public Group(IEnumerable<ITargetConfigurationItem> items)
      {
        Items = items;
      }

      public IEnumerable<ITargetConfigurationItem> Items { get; private set; }
    }

    private sealed class Item : ITargetConfigurationItem
    {
      public Item(string text, IControlBuilder controlBuilder)
      {
        Text = text;
        ControlBuilder = controlBuilder;
      }

      public string Text { get; private set; }
      public IControlBuilder ControlBuilder { get; private set; }
    }
  }
}
