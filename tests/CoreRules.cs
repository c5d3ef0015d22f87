using System;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Rules the business objects (WellaRia) and the shared state (QuaroTo) hold without a database.
    public class CoreRules
    {
        [Fact]
        public void PersonNamesLeaveOutEmptyPartsAndPutTheLastNameFirstForSorting()
        {
            Assert.Equal("John Q Public Jr.", People.GetFullName("John", "Q", "Public", "Jr."));
            Assert.Equal("Public Jr., John Q", People.GetListAs("John", "Q", "Public", "Jr."));
            Assert.Equal("Ann Lee", People.GetFullName(" Ann ", "", "Lee", null));
            Assert.Equal("Lee, Ann", People.GetListAs("Ann", null, "Lee", ""));
            Assert.Equal("Cher", People.GetListAs("Cher", "", "", ""));
            Assert.Equal("Lee", People.GetListAs("", "", "Lee", ""));
        }

        [Fact]
        public void FieldUpdatesSendNullsAsDBNullAndEnumsAsNumbers()
        {
            Assert.Equal(DBNull.Value, People.GetParameterValue(null));
            Assert.Equal(DBNull.Value, People.GetParameterValue(NullableInt.Null));
            Assert.Equal(12, People.GetParameterValue(NullableInt.Int(12)));
            Assert.Equal(16, People.GetParameterValue(PersonRoleEnum.EmergencyContact));
            Assert.Equal("x", People.GetParameterValue("x"));
        }

        [Fact]
        public void ACustomFieldListsItsOwnItemsUnlessItCopiesAnotherFieldsList()
        {
            CustomFieldSelect field = new CustomFieldSelect();
            field.FieldID = 7;
            Assert.Equal(7, field.LookupFieldID.ID);
            field.CopyFieldID.ID = 3;
            Assert.Equal(3, field.LookupFieldID.ID);
        }

        [Fact]
        public void ReportColumnsOfListFieldsHoldTextAndOthersTheirOwnType()
        {
            CustomFieldSelect field = new CustomFieldSelect();
            field.TypeID = CustomFieldType.Integer;
            Assert.Equal(typeof(int), field.DataTypeDenormalized);
            Assert.False(CustomFields.HasItemList(field));
            field.Attributes = CustomFieldAttributeEnum.Checkboxes | CustomFieldAttributeEnum.Nullable;
            Assert.Equal(typeof(string), field.DataTypeDenormalized);
            Assert.True(CustomFields.HasItemList(field));
            field.TypeID = CustomFieldType.Date;
            Assert.Equal(typeof(DateTime), field.DataTypeDenormalized);
            Assert.False(CustomFields.HasItemList(field));
        }

        [Fact]
        public void ARequeryReachesEverySubscriberButTheOneThatMadeTheChange()
        {
            QuaroTo.RequerySync sync = new QuaroTo.RequerySync();
            int first = 0, second = 0;
            VoidDelegate fnFirst = delegate { first++; };
            VoidDelegate fnSecond = delegate { second++; };
            sync.Subscribe(fnFirst);
            sync.Subscribe(fnSecond);

            sync.Requery(fnFirst);
            Assert.Equal(0, first);
            Assert.Equal(1, second);

            sync.Requery();
            Assert.Equal(1, first);
            Assert.Equal(2, second);

            sync.Unsubscribe(fnSecond);
            sync.Requery();
            Assert.Equal(2, second);
        }

        [Fact]
        public void AnObjectRequeryHandsItsArgumentToTheOtherSubscribers()
        {
            QuaroTo.RequerySync2 sync = new QuaroTo.RequerySync2();
            object seen = null;
            int own = 0;
            ObjectDelegate fnOther = delegate(object o) { seen = o; };
            ObjectDelegate fnOwn = delegate(object o) { own++; };
            sync.Subscribe(fnOther);
            sync.Subscribe(fnOwn);

            sync.Requery(fnOwn, 42);
            Assert.Equal(42, seen);
            Assert.Equal(0, own);
        }
    }
}
