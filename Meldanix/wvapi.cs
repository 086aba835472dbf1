/*
 * Wraps WorkView objects, classes and filter-query results behind typed members built on
 * UnityObject. AttributeValueModifier collects typed set and clear calls against one Object and
 * sends them together through the object service when ApplyChanges runs. It shares that Object's
 * AttributeValues list, appending to it when a value is new and replacing it on apply, so every
 * set and clear call must come before ApplyChanges. Class fetches its attributes, folders, keytype
 * maps and notifications through the service layer the first time each is read, then caches them.
 * ClientFilterQuery turns a FilterConstraint into a call on the overload for its type. The result
 * item and list types let callers add columns at runtime and then set values, with a type check,
 * only on those added columns.
 */
using
System
;
using
System.Collections.Generic
;
namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// Stages attribute edits for one WorkView object. Each Set overload checks the attribute's type,
/// then either edits a value already held or builds a new one. Clear removes a staged edit and
/// records the attribute. Nothing reaches the object service until ApplyChanges is called.
/// </summary>
public
sealed
class
AttributeValueModifier
:
UnityObject
,
IUnityModifier
{
/// <summary>
/// The object being edited. ApplyChanges replaces its AttributeValues, and addAttributeValue
/// appends to that same list.
/// </summary>
private
readonly
Object
_wvObject
;
/// <summary>
/// Attributes to clear on the next ApplyChanges. ClearAttributeValue fills it, and ApplyChanges
/// empties it after the save.
/// </summary>
private

readonly

AttributeList
_clearedAttributes
=

new

AttributeList
(
)
;

/// <summary>
/// The values known for the object, searched by every Set overload to decide between editing an
/// existing value and adding a new one. ApplyChanges never resets it.
/// </summary>
private

readonly

AttributeValueList
_wvAttributeValueList
=

new

AttributeValueList
(
)
;

/// <summary>
/// Values changed since the last ApplyChanges. Both edited values and newly added ones go here, and
/// it is passed to SaveAttributeValues.
/// </summary>
private

readonly

AttributeValueList
_wvModifiedAttributeValueList
=

new

AttributeValueList
(
)
;

public

bool

SaveHistoryChanges

{

get
;

set
;

}

=

true

;

public

bool

SendNotifications

{

get
;

set
;

}

=

true

;

/// <summary>
/// Takes the caller's list itself rather than a copy, so later additions from addAttributeValue
/// show up in that list too.
/// </summary>
internal

AttributeValueModifier
(

Meldanix
.
Unity
.
Application app ,

Object wvObject ,

AttributeValueList wvAttributeValues
)

:

base
(
app
)

{

_wvObject

=

wvObject
;

// An empty incoming list leaves the field on the fresh list created at its declaration. A null
// list fails here on Count.
if

(

wvAttributeValues

.

Count
>

0

)

{

_wvAttributeValueList

=

wvAttributeValues
;

}

}

/// <summary>
/// Resolves the attribute by name in the object's class. If the lookup yields null, the overload
/// below throws the null-argument exception.
/// </summary>
public

void

ClearAttributeValue
(

string attributeName
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

ClearAttributeValue

(

wvAttribute
)
;

}

/// <summary>
/// Cancels any staged edit for the attribute and marks it for clearing.
/// </summary>
public

void

ClearAttributeValue
(

Attribute attribute
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

// Matches on the attribute ID. The Set overloads for string, long, decimal and DateTime search the
// other list by Name instead.
AttributeValue

attributeValue

=

_wvModifiedAttributeValueList

.

Find

(

attribute

.

ID
)
;

if

(

attributeValue

!=

null
)

{

_wvModifiedAttributeValueList

.

Remove

(

attributeValue
)
;

}

// Add is called on every clear, including a repeated clear of the same attribute.
_clearedAttributes

.

Add

(

attribute
)
;

}

public

void

SetAttributeValue
(

string attributeName ,

string value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// Text-like attributes only. Alphanumeric, Text, FormattedText and EncryptedAlphanumeric all store
/// the string in AlphanumericValue.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

string value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

AttributeType

attrValueType

=

attribute

.

AttributeType
;

// Any other type, for example Integer, throws InvalidOperationException before any list is
// touched.
switch

(

attrValueType
)

{

case

AttributeType
.

Alphanumeric
:

case

AttributeType
.

Text
:

case

AttributeType
.

FormattedText
:

case

AttributeType
.

EncryptedAlphanumeric
:

break
;

default
:

throw

new

System
.

InvalidOperationException

(

string
.

Format

(

"Attribute value is not of the correct type: ({0})." ,

attrValueType
)
)
;

}

// The value already held is found by attribute Name. The bool and double overloads search by ID.
AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

Name
)
;

// A missing value is created, added to the object and staged by addAttributeValue. An existing
// value is edited in place and then staged.
if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

attributeValue

.

AlphanumericValue

=

value
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

}

public

void

SetAttributeValue
(

string attributeName ,

long value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// One long overload serves three attribute types. The switch below picks IntegerValue,
/// RelationshipValue or DocumentValue to match the attribute's type.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

long value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

if

(

attribute

.

AttributeType

!=

AttributeType
.

Integer

&&

attribute

.

AttributeType

!=

AttributeType
.

Relation

&&

attribute

.

AttributeType

!=

AttributeType
.

Document
)

{

// Unlike the string, decimal and DateTime overloads, a type mismatch here goes through
// ArgumentExceptions.Custom rather than InvalidOperationException.
throw

ArgumentExceptions
.

Custom

(

"attribute" ,

string
.

Format

(

"Attribute value is not of {0} type." ,

attribute

.

AttributeType
)

)
;

}

AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

Name
)
;

if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

// The guard above limits the type to these three cases, so exactly one branch runs.
switch

(

attribute

.

AttributeType
)

{

case

AttributeType
.

Integer
:

attributeValue

.

IntegerValue

=

value
;

break
;

case

AttributeType
.

Relation
:

attributeValue

.

RelationshipValue

=

value
;

break
;

case

AttributeType
.

Document
:

attributeValue

.

DocumentValue

=

value
;

break
;

}

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

}

public

void

SetAttributeValue
(

string attributeName ,

decimal value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// Currency and Decimal both take a decimal. The branch below writes CurrencyValue or DecimalValue
/// to match the attribute.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

decimal value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

if

(

attribute

.

AttributeType

!=

AttributeType
.

Currency

&&

attribute

.

AttributeType

!=

AttributeType
.

Decimal
)

{

throw

new

System
.

InvalidOperationException

(

"Attribute value is not of Currency or Decimal type."
)
;

}

AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

Name
)
;

if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

if

(

attribute

.

AttributeType

==

AttributeType
.

Currency
)

{

attributeValue

.

CurrencyValue

=

value
;

}

else

{

attributeValue

.

DecimalValue

=

value
;

}

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

}

public

void

SetAttributeValue
(

string attributeName ,

DateTime value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// Accepts Date and DateTime attributes. A Date attribute keeps only the calendar day of the value.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

DateTime value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

if

(

attribute

.

AttributeType

!=

AttributeType
.

DateTime

&&

attribute

.

AttributeType

!=

AttributeType
.

Date
)

{

throw

new

System
.

InvalidOperationException

(

"Attribute value type is not of type: "

+

attribute

.

AttributeType

.

ToString

(

)
)
;

}

AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

Name
)
;

if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

switch

(

attribute

.

AttributeType
)

{

// DateTime.Date drops the time of day, so a value at 14:30 is stored as midnight of the same day.
case

AttributeType
.

Date
:

attributeValue

.

DateValue

=

value

.

Date
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

break
;

case

AttributeType
.

DateTime
:

attributeValue

.

DateTimeValue

=

value
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

break
;

// Reached only if the guard above and this switch disagree, because that guard already rejects
// every type other than Date and DateTime.
default
:

throw

new

System
.

InvalidOperationException

(

"Invalid Date Case"
)
;

}

}

}

public

void

SetAttributeValue
(

string attributeName ,

bool value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// Boolean attributes only. The existing value is looked up by attribute ID.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

bool value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

if

(

attribute

.

AttributeType

!=

AttributeType
.

Boolean
)

{

throw

new

System
.

InvalidOperationException

(

"Attribute value is not of Boolean type."
)
;

}

AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

ID
)
;

if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

attributeValue

.

BooleanValue

=

value
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

}

public

void

SetAttributeValue
(

string attributeName ,

double value
)

{

if

(

string
.

IsNullOrEmpty

(

attributeName
)
)

{

throw

ArgumentExceptions
.

StringNullOrEmpty

(

"attributeName" ,

attributeName
)
;

}

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeName
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

/// <summary>
/// Float attributes only, stored as FloatingPointValue. The existing value is looked up by
/// attribute ID.
/// </summary>
public

void

SetAttributeValue
(

Attribute attribute ,

double value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

if

(

attribute

.

AttributeType

!=

AttributeType
.

Float
)

{

throw

new

System
.

InvalidOperationException

(

"Attribute value is not of Floating Point type."
)
;

}

AttributeValue

attributeValue

=

_wvAttributeValueList

.

Find

(

attribute

.

ID
)
;

if

(

attributeValue

==

null
)

{

addAttributeValue

(

attribute ,

value
)
;

}

else

{

attributeValue

.

FloatingPointValue

=

value
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

}

/// <summary>
/// Commits staged edits and clears. The object's values are replaced by the list the service
/// returns.
/// </summary>
public

void

ApplyChanges
(

)

{

// The object's list is emptied before the save. If SaveAttributeValues throws, the object is left
// with no values while both staged lists keep their contents.
_wvObject

.

AttributeValues

.

Clear

(

)
;

// Passes the modifier itself together with the staged values and the cleared attributes.
_wvObject

.

AttributeValues

=

Application

.

CoreContext

.

ObjectServiceAccess

.

SaveAttributeValues

(

_wvObject ,

this ,

_wvModifiedAttributeValueList ,

_clearedAttributes
)
;

// The staged lists are reset only after a successful save, so a later ApplyChanges sends only the
// changes made since then.
_wvModifiedAttributeValueList

.

Clear

(

)
;

_clearedAttributes

.

Clear

(

)
;

}

/// <summary>
/// Builds a new AttributeValue and fills the field that matches the given type, converting the
/// boxed value with Convert. A value that cannot be converted throws from Convert before anything
/// is added to a list.
/// </summary>
private

void

addAttributeValue
(

Attribute attribute ,

AttributeType type ,

object value
)

{

if

(

attribute

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"attribute"
)
;

}

AttributeValue

attributeValue

=

new

AttributeValue

(

this

.

Application ,

attribute
)
;

switch

(

type
)

{

// The "as string" cast gives null for a non-string value instead of throwing.
case

AttributeType
.

Alphanumeric
:

case

AttributeType
.

Text
:

case

AttributeType
.

FormattedText
:

case

AttributeType
.

EncryptedAlphanumeric
:

attributeValue

.

AlphanumericValue

=

value

as

string
;

break
;

case

AttributeType
.

Integer
:

attributeValue

.

IntegerValue

=

Convert

.

ToInt64

(

value
)
;

break
;

case

AttributeType
.

DateTime
:

attributeValue

.

DateTimeValue

=

Convert

.

ToDateTime

(

value
)
;

break
;

// As in the public DateTime overload, the time of day is dropped for Date attributes.
case

AttributeType
.

Date
:

attributeValue

.

DateValue

=

Convert

.

ToDateTime

(

value

)

.

Date
;

break
;

case

AttributeType
.

Currency
:

attributeValue

.

CurrencyValue

=

Convert

.

ToDecimal

(

value
)
;

break
;

case

AttributeType
.

Boolean
:

attributeValue

.

BooleanValue

=

Convert

.

ToBoolean

(

value
)
;

break
;

case

AttributeType
.

Float
:

attributeValue

.

FloatingPointValue

=

Convert

.

ToDouble

(

value
)
;

break
;

case

AttributeType
.

Decimal
:

attributeValue

.

DecimalValue

=

Convert

.

ToDecimal

(

value
)
;

break
;

case

AttributeType
.

Relation
:

attributeValue

.

RelationshipValue

=

Convert

.

ToInt64

(

value
)
;

break
;

case

AttributeType
.

Document
:

attributeValue

.

DocumentValue

=

Convert

.

ToInt64

(

value
)
;

break
;

// Types not listed store the value in Value as a string, or as null when the value is not a
// string.
default
:

attributeValue

.

Value

=

value

as

string
;

break
;

}

// The new value goes into three lists: the known values, so a later Set finds and edits it; the
// object's own list; and the staged list sent by ApplyChanges.
_wvAttributeValueList

.

Add

(

attributeValue
)
;

_wvObject

.

AttributeValues

.

Add

(

attributeValue
)
;

_wvModifiedAttributeValueList

.

Add

(

attributeValue
)
;

}

/// <summary>
/// Takes the type from the attribute itself. Every public Set overload reaches addAttributeValue
/// through this method.
/// </summary>
private

void

addAttributeValue
(

Attribute attribute ,

object value
)

{

addAttributeValue

(

attribute ,

attribute

.

AttributeType ,

value
)
;

}

/// <summary>
/// These ID-based variants look up the attribute with Find(long) and then use the same checks as
/// the public overloads.
/// </summary>
private

void

SetAttributeValue
(

long attributeID ,

string value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

private

void

SetAttributeValue
(

long attributeID ,

long value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

private

void

SetAttributeValue
(

long attributeID ,

decimal value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

private

void

SetAttributeValue
(

long attributeID ,

DateTime value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

private

void

SetAttributeValue
(

long attributeID ,

bool value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

private

void

SetAttributeValue
(

long attributeID ,

double value
)

{

Attribute

wvAttribute

=

_wvObject

.

Class

.

Attributes

.

Find

(

attributeID
)
;

SetAttributeValue

(

wvAttribute ,

value
)
;

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// A read-only view of a WorkView object. Each property reads the wrapped object's current value on
/// every call.
/// </summary>
public
class
BaseObject
:
UnityObject
{
private
readonly
Object
_wvObject
;
public
ActiveStatus
ActiveStatus

{

get
{

return

_wvObject

.

ActiveStatus
;

}

}

public

User

CreatedBy

{

get
{

return

_wvObject

.

CreatedBy
;

}

}

public

DateTime

CreatedDate

{

get
{

return

_wvObject

.

CreatedDate
;

}

}

public

long

ID

{

get
{

return

_wvObject

.

ID
;

}

}

public

User

RevisionBy

{

get
{

return

_wvObject

.

RevisionBy
;

}

}

public

DateTime

RevisionDate

{

get
{

return

_wvObject

.

RevisionDate
;

}

}

/// <summary>
/// Leaves _wvObject null, so every property getter throws NullReferenceException until an object is
/// supplied through the other constructor.
/// </summary>
internal

BaseObject
(

Meldanix
.

Unity

.

Application

app

)

:

base
(
app
)

{

}

internal

BaseObject
(

Meldanix
.

Unity

.

Application

app ,

Object

wvObject

)

:

base
(
app
)

{

_wvObject

=

wvObject
;

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// A WorkView class identified by ID and Name. Its related lists are loaded on first access and
/// then kept for later reads.
/// </summary>
public
sealed
class
Class
:
UnityObject
,
IIndexed
,
IIndexedByID
,
IIndexedByName
{
private
AttributeList
_attributes
;

private

Class

_extendsClass

;

private

DocumentFolderList

_folders

;

private

KeytypeMapList

_keytypeMaps

;

private

NotificationList

_notifications

;

public

AttributeList

Attributes

{

get
{

// Fetches on first read and stores the result. A null result is not remembered, so the next read
// calls the service again. The four properties below follow the same pattern.
return

_attributes

??

(

_attributes

=

this

.

Application

.

WorkView

.

GetAttributes

(

ID

)
)
;

}

}

public

DocumentFolderList

DocumentFolders

{

get
{

return

_folders

??

(

_folders

=

this

.

Application

.

CoreContext

.

ClassServiceAccess

.

GetFolders

(

ID

)
)
;

}

}

public

Class

ExtendsClass

{

get
{

return

_extendsClass

??

(

_extendsClass

=

this

.

Application

.

CoreContext

.

ClassServiceAccess

.

GetExtendsClass

(

ID

)
)
;

}

}

public

KeytypeMapList

KeytypeMaps

{

get
{

return

_keytypeMaps

??

(

_keytypeMaps

=

this

.

Application

.

CoreContext

.

ClassServiceAccess

.

GetKeytypeMapsForClass

(

ID

)
)
;

}

}

public

NotificationList

Notifications

{

get
{

return

_notifications

??

(

_notifications

=

this

.

Application

.

CoreContext

.

ClassServiceAccess

.

GetNotificationsForClass

(

ID

)
)
;

}

}

public

long

ID

{

get
;

internal

set
;

}

public

string

Name

{

get
;

internal

set
;

}

internal

Application

WVApplication

{

get
;

set
;

}

internal

Class
(

Meldanix
.

Unity

.

Application

app

)

:

base
(
app
)

{

}

/// <summary>
/// The only constructor that sets WVApplication. The other constructors leave it null.
/// </summary>
internal

Class
(

Meldanix
.

Unity

.

Application

app ,

Application

wvApp ,

long

id ,

string

name

)

:

base
(
app
)

{

WVApplication

=

wvApp
;

ID

=

id
;

Name

=

name
;

}

internal

Class
(

Meldanix
.

Unity

.

Application

app ,

long

id ,

string

name

)

:

base
(
app
)

{

ID

=

id
;

Name

=

name
;

}

public

DynamicFilterQuery

CreateDynamicFilterQuery
(

)

{

return

new

DynamicFilterQuery

(

this

.

Application ,

this
)
;

}

public

Object

CreateObject
(

)

{

return

CreateObject

(

true
)
;

}

/// <summary>
/// ActivateObjectOnSaveWhenNew is set only when the service returns an object. A null result is
/// passed straight back to the caller.
/// </summary>
public

Object

CreateObject
(

bool

activateObjectOnSave

)

{

Object

newObj

=

this

.

Application

.

CoreContext

.

ClassServiceAccess

.

CreateObject

(

ID
)
;

if

(

newObj

!=

null
)

{

newObj

.

ActivateObjectOnSaveWhenNew

=

activateObjectOnSave
;

}

return

newObj
;

}

/// <summary>
/// Passes this class's ID together with the object ID, so the lookup is scoped to this class.
/// </summary>
public

Object

GetObjectByID
(

long

objectID

)

{

return

this

.

Application

.

WorkView

.

GetObject

(

ID ,

objectID
)
;

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// Only code in this assembly can create one, because the only constructor is internal.
/// </summary>
public
sealed
class
ClassList
:
NameOnlySearchableIndexedList
<
Class
>
{
internal

ClassList
(

)

{

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// Exposes a public Add that hands each class to the base list.
/// </summary>
public
class
WritableClassList
:
IndexedList
<
Class
>
{
public

void

Add
(

Class wvclass
)

{

base

.

Add

(

wvclass
)
;

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// Builds on ModifiableFilterQuery with constraints added at runtime and a base object that is
/// loaded on demand.
/// </summary>
public
sealed
class
ClientFilterQuery
:
ModifiableFilterQuery
,
IIndexed
,
IIndexedByID
,
IIndexedByName
{
private
FilterQueryBaseObject
_baseObject
;

/// <summary>
/// Records that the lookup has already run. Because of this flag, a null result is cached too,
/// unlike the ?? caching in Class.
/// </summary>
private

bool

_hasBaseObjectBeenQueriedFor

;

/// <summary>
/// Fetches the base object once. When BaseObjectID is zero or negative, the lookup goes through
/// GetObject together with BaseObjectClassID; otherwise it goes through GetObjectByID alone.
/// </summary>
public

FilterQueryBaseObject

BaseObject

{

get
{

if

(

!

_hasBaseObjectBeenQueriedFor

)

{

if

(

BaseObjectID

<=

0

)

{

Object

baseObj

=

this

.

Application

.

WorkView

.

GetObject

(

BaseObjectClassID

,

BaseObjectID
)
;

if

(

baseObj

!=

null
)

{

_baseObject

=

new

FilterQueryBaseObject

(

this

.

Application ,

baseObj
)
;

}

}

else

{

Object

baseObj

=

this

.

Application

.

WorkView

.

GetObjectByID

(

BaseObjectID
)
;

if

(

baseObj

!=

null
)

{

_baseObject

=

new

FilterQueryBaseObject

(

this

.

Application ,

baseObj
)
;

}

}

// Set even when no object was found, so BaseObject returns null from then on without another
// service call.
_hasBaseObjectBeenQueriedFor

=

true
;

}

return

_baseObject
;

}

}

/// <summary>
/// Stays null until ClearDynamicConstraints or SetFilter assigns a list.
/// </summary>
public

FilterConstraintList

DynamicConstraints

{

get
;

private

set
;

}

internal

long

BaseObjectClassID

{

get
;

set
;

}

internal

long

BaseObjectID

{

get
;

set
;

}

internal

long

ClassID

{

get
;

set
;

}

internal

bool

DynamicConstraintsCleared

{

get
;

private

set
;

}

internal

long

FilterID

{

get
;

set
;

}

private

readonly

FilterQueryResultItemList

_queryResults

=

new

FilterQueryResultItemList

(

)
;

internal

ClientFilterQuery
(

Meldanix
.

Unity

.

Application app

)

:

base
(
app
)

{

}

internal

ClientFilterQuery
(

Meldanix
.

Unity

.

Application app ,

Filter filter

)

:

base
(
app ,

filter
)

{

}

/// <summary>
/// Reads the field that matches ConstraintType and passes it, together with the address, operator,
/// connector and grouping, to the overload for that value type.
/// </summary>
public

void

AddConstraint
(

FilterConstraint constraint
)

{

if

(

constraint

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"constraint"
)
;

}

AttributeType

constraintType

=

constraint

.

ConstraintType
;

switch

(

constraintType
)

{

case

AttributeType
.

Integer
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

IntegerValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Currency
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

CurrencyValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Float
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

FloatingPointValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Date
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

DateValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

DateTime
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

DateTimeValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Alphanumeric
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

AlphanumericValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Text
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

TextValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Relation
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

RelationshipValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Boolean
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

BooleanValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Document
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

DocumentValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

EncryptedAlphanumeric
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

EncryptedAlphanumericValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

FormattedText
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

FormattedTextValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

case

AttributeType
.

Decimal
:

AddConstraint

(

constraint

.

DottedAddress ,

constraint

.

Operator ,

constraint

.

DecimalValue ,

constraint

.

Connector ,

constraint

.

Grouping
)
;

break
;

// The "G" format prints the enum member's name, or the bare number when the value is not a defined
// member.
default
:

throw

new

System
.

InvalidOperationException

(

string
.

Format

(

"Unknown constraint type detected ({0})" ,

constraint

.

ConstraintType

.

ToString

(

"G"
)

)
)
;

}

}

/// <summary>
/// Sets the flag first and then starts a new empty list. Constraints added afterward go into that
/// new list.
/// </summary>
public

void

ClearDynamicConstraints
(

)

{

DynamicConstraintsCleared

=

true
;

DynamicConstraints

=

new

FilterConstraintList

(

)
;

}

/// <summary>
/// Rebuilds Filter from FilterID, Name and ClassID, so those must be set before this call. A null
/// constraint list becomes an empty one.
/// </summary>
internal

void

SetFilter
(

FilterConstraintList dynamicConstraints
)

{

Filter

=

new

Filter

(

Application ,

FilterID ,

Name ,

ClassID
)
;

DynamicConstraints

=

dynamicConstraints

??

new

FilterConstraintList

(

)
;

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// A result row whose original values are read-only. Only columns added at runtime through
/// AddColumn can be given values.
/// </summary>
public
sealed
class
ClientFilterQueryResultItem
:
FilterQueryResultItem
{
/// <summary>
/// Every successful set appends one entry, so repeated sets of a column leave several entries, with
/// the latest last.
/// </summary>
internal

List
<
ModifiedColumn
>

modifiedColumnValues

=

new

List
<
ModifiedColumn
>

(

)
;

/// <summary>
/// Column names are compared ignoring case under the current culture. Each name maps to the type it
/// was declared with.
/// </summary>
private

readonly

Dictionary
<
string
,

AttributeType
>

_dynamicallyAddedColumns

=

new

Dictionary
<
string
,

AttributeType
>

(

StringComparer
.

CurrentCultureIgnoreCase
)
;

internal

ClientFilterQueryResultItem
(

Meldanix
.

Unity

.

Application app ,

Dictionary

<

string ,

object

>

values ,

Class wvClass ,

long objectID

)

:

base
(
app ,

values ,

wvClass ,

objectID
)

{

}

/// <summary>
/// Each typed overload fixes the AttributeType: string is Alphanumeric, DateTime is DateTime,
/// decimal is Decimal, double is Float, long is Integer and bool is Boolean.
/// </summary>
public

void

SetFilterColumnValue
(

string columnName ,

string value
)

{

SetFilterColumnValue

(

columnName ,

value ,

AttributeType
.

Alphanumeric
)
;

}

public

void

SetFilterColumnValue
(

string columnName ,

DateTime value
)

{

SetFilterColumnValue

(

columnName ,

value ,

AttributeType
.

DateTime
)
;

}

public

void

SetFilterColumnValue
(

string columnName ,

decimal value
)

{

SetFilterColumnValue

(

columnName ,

value ,

AttributeType
.

Decimal
)
;

}

public

void

SetFilterColumnValue
(

string columnName ,

double value
)

{

SetFilterColumnValue

(

columnName ,

value ,

AttributeType
.

Float
)
;

}

public

void

SetFilterColumnValue
(

string columnName ,

long value
)

{

SetFilterColumnValue

(

columnName ,

value ,

AttributeType
.

Integer
)
;

}

public

void

SetFilterColumnValue
(

string columnName ,

bool value
)

{

SetFilterColumnValue

(

columnName ,

(

object

)

value ,

AttributeType
.

Boolean
)
;

}

/// <summary>
/// A new column starts as string.Empty whatever its type. A name already present in Values throws.
/// </summary>
internal

void

AddColumn
(

string name ,

AttributeType type

)

{

if

(

!

Values

.

ContainsKey

(

name

)

)

{

Values

[

name

]

=

string
.

Empty

;

_dynamicallyAddedColumns

.

Add

(

name ,

type
)
;

}

else

{

throw

new

InvalidOperationException

(

"Unable to add column '"

+

name

+

"'.  Column already exists."
)
;

}

}

internal

List

<

ModifiedColumn

>

GetModifiedColumnValues

(

)

{

return

modifiedColumnValues
;

}

/// <summary>
/// Accepts a set only when the column exists, was added at runtime, and its normalized type equals
/// the value's type.
/// </summary>
internal

void

SetFilterColumnValue
(

string columnName ,

object value ,

AttributeType type

)

{

if

(

columnName

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"columnName"
)
;

}

if

(

value

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"value"
)
;

}

if

(

Values

.

ContainsKey

(

columnName

)

)

{

if

(

_dynamicallyAddedColumns

.

ContainsKey

(

columnName

)

)

{

AttributeType

addedColumn

=

_dynamicallyAddedColumns

[

columnName

]
;

// Lets a decimal fill a Currency column. Without this, Decimal and Currency would not match. A
// decimal set on a Float column still throws.
if

(

addedColumn

==

AttributeType
.

Currency

&&

type

==

AttributeType
.

Decimal

)

{

type

=

AttributeType
.

Currency
;

}

// A Date column accepts the DateTime overload and stores the full value without removing the time.
// Only the local copy is changed; the declared type stays Date.
if

(

addedColumn

==

AttributeType
.

Date

)

{

addedColumn

=

AttributeType
.

DateTime
;

}

// The text-like types all accept the string overload, which passes Alphanumeric.
if

(

addedColumn

==

AttributeType
.

Text

||

addedColumn

==

AttributeType
.

FormattedText

||

addedColumn

==

AttributeType
.

EncryptedAlphanumeric

)

{

addedColumn

=

AttributeType
.

Alphanumeric
;

}

// For example, a column declared as FormattedText compares as Alphanumeric, so
// SetFilterColumnValue with a string value succeeds and is recorded.
if

(

type

==

addedColumn

)

{

modifiedColumnValues

.

Add

(

new

ModifiedColumn

(

columnName ,

value
)
)
;

Values

[

columnName

]

=

value
;

}

else

{

throw

new

InvalidOperationException

(

"Unable to set filter value on '"

+

columnName

+

"'.  Value is of type '"

+

type

.

ToString

(

)

+

"' and the column is of type '"

+

addedColumn

.

ToString

(

)

+

"'."
)
;

}

}

else

{

// The column came from the original filter result, so its value cannot be changed.
throw

new

InvalidOperationException

(

"Unable to set filter value on '"

+

columnName

+

"'.  Cannot modify original filter result values."
)
;

}

}

else

{

throw

new

InvalidOperationException

(

"Unable to set filter value on '"

+

columnName

+

"'.  Column does not exist."
)
;

}

}

/// <summary>
/// A column name paired with the value last assigned to it, kept so the change can be read back
/// through GetModifiedColumnValues.
/// </summary>
internal

class

ModifiedColumn

{

public

object

ColumnValue
;

public

string

ColumnName

=

string
.

Empty
;

internal

ModifiedColumn
(

string columnName ,

object

columnValue

)

{

ColumnName

=

columnName
;

ColumnValue

=

columnValue
;

}

}

}

}

namespace
Meldanix
.
Unity
.
WorkView
{
/// <summary>
/// A list of result rows that also tracks which columns were added at runtime, so every row shares
/// the same added columns.
/// </summary>
public
sealed
class
ClientFilterQueryResultItemList
:
IndexedList
<
ClientFilterQueryResultItem
>
{
private
readonly
Dictionary
<
string
,

AttributeType
>

_dynamicallyAddedColumns

=

new

Dictionary
<
string
,

AttributeType
>

(

StringComparer
.

CurrentCultureIgnoreCase
)
;

internal

ClientFilterQueryResultItemList
(

)

{

}

/// <summary>
/// Document and Relation types are refused. Names are checked case-insensitively against columns
/// already added to this list.
/// </summary>
public

void

AddColumn
(

string displayName ,

AttributeType type

)

{

if

(

displayName

==

null
)

{

throw

ArgumentExceptions
.

ObjectNull

(

"displayName"
)
;

}

if

(

type

==

AttributeType
.

Document

||

type

==

AttributeType
.

Relation
)

{

throw

new

InvalidOperationException

(

"Unable to create column '"

+

displayName

+

"'.  Cannot create a column of type "

+

type

.

ToString

(

)
)
;

}

if

(

_dynamicallyAddedColumns

.

ContainsKey

(

displayName

)

)

{

throw

new

InvalidOperationException

(

"Unable to create column '"

+

displayName

+

"'.  Column already exists."
)
;

}

// Only rows present at this moment get the column. If a row already holds that name, it throws
// partway through, leaving earlier rows changed and the column unrecorded here.
foreach

(

ClientFilterQueryResultItem row

in

this

)

{

row

.

AddColumn

(

displayName ,

type
)
;

}

_dynamicallyAddedColumns

.

Add

(

displayName ,

type
)
;

}

/// <summary>
/// Returns the live dictionary rather than a copy, so changes the caller makes show up in this
/// list.
/// </summary>
internal

Dictionary

<

string ,

AttributeType

>

GetAddedColumns

(

)

{

return

_dynamicallyAddedColumns
;

}

}

}
