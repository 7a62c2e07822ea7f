/*
 * Builds one EventType from an in-memory row through EventTypes, then checks what its attributes
 * report: validation messages, IsNull for null or absent columns, the change flag and undo.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.Calendar
{
    /// <summary>The attribute rules the calendar rests on: limits, unset values, change flags and undo.</summary>
    public class AttributeRuleTests
    {
        /// <summary>
        /// Colour and default duration are passed in, so each test can load an out-of-range, a
        /// DBNull or an ordinary value.
        /// </summary>
        static EventType LoadType(object colour, object defaultDuration)
        {
            return new EventTypes(Tables.Make("event_type_id, code, description, colour, default_duration, display_order",
                Tables.Row(5, "Trip", "School trip", colour, defaultDuration, 1))).ItemByIndex(0) as EventType;
        }

        [Fact]
        public void LimitsGiveTheAttributesMessages()
        {
            EventType type = LoadType(-1, 1.0);
            type.Code = "";
            type.Description = new string('x', 33);
            ValidationErrors errors = type.Validate();

            // Messages come in the order code, description, colour. The 33-character description
            // is one over the limit of 32, and colour -1 is below its range, whose top is
            // int.MaxValue.
            Assert.Equal(new[] { "Event Type Code is required", "Event Type Description must be at most 32 characters long", "Colour must be between 0 and 2147483647" },
                new[] { errors.Item(0).Message, errors.Item(1).Message, errors.Item(2).Message });
        }

        [Fact]
        public void ANullOrMissingColumnLeavesTheValueUnset()
        {
            EventType type = LoadType(4, DBNull.Value);

            // The DBNull duration and the concurrency rule column, which the table lacks, both
            // leave their attributes null. The unset rule reads as "" and is the one validation
            // failure.
            Assert.True(type.DefaultDurationAttribute.IsNull);
            Assert.True(type.ConcurrencyRuleAttribute.IsNull);
            Assert.Equal("", type.ConcurrencyRule);
            Assert.Equal(1, type.Validate().Count);
            Assert.Equal("Concurrency Rule is required", type.Validate().Item(0).Message);

            EventInstance instance = new EventInstance();
            // A new EventInstance with no reminder date writes no ReminderDate into the parameter
            // XML, and no narrative element into its XML.
            Assert.DoesNotContain("ReminderDate", CalendarData.Instances(instance).ToXmlParameter(false));
            Assert.Null(instance.ToXml(new SYMETROXmlDocument())["narrative"]);
        }

        [Fact]
        public void ChangesAreTrackedAndUndone()
        {
            EventType type = LoadType(3, 2.0);
            Assert.False(type.Changed());

            type.Description = "Residential trip";
            // Setting IsNull also counts as a change, and undo restores the loaded 2.0.
            type.DefaultDurationAttribute.IsNull = true;
            Assert.True(type.Changed());
            type.UndoChanges();
            Assert.False(type.Changed());
            Assert.Equal("School trip", type.Description);
            Assert.Equal(2.0, type.DefaultDuration);

            type.Description = "Visit";
            // ClearChangeFlags makes the current values the ones undo returns to, so Visit
            // survives UndoChanges.
            type.ClearChangeFlags();
            type.UndoChanges();
            Assert.Equal("Visit", type.Description);
        }
    }
}
